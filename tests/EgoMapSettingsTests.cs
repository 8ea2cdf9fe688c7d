/*
 * Runs the built settings program end to end, feeding it scripted keyboard answers and checking
 * both its printed output and the files it leaves behind. Each test makes a fresh temp folder with
 * Folder and passes it to Run with a newline-separated answer string. It then asserts on the
 * colour-stripped text or on data/settings.txt and the two files under data/config.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class EgoMapSettingsTests {
	// Console.ReadKey needs a terminal, so the built program runs under script's pseudo-terminal
	// in a new folder, with or without data/config, and its output comes back without colours.
	static string Run(string dir, string answers) {
		// -c gives the command, -e passes on its exit code, -q hides script's own messages, and
		// /dev/null discards the typescript copy.
		var start = new ProcessStartInfo("script", new[] { "-qec", "dotnet \"" + Path.Combine(AppContext.BaseDirectory, "EgoMapSettings.dll") + "\"", "/dev/null" }) { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
		using var program = Process.Start(start);
		program.StandardInput.Write(answers);
		program.StandardInput.Close();
		// Reading starts before the wait so that a full output pipe cannot stall the child while
		// WaitForExit blocks.
		var output = program.StandardOutput.ReadToEndAsync();
		Assert.True(program.WaitForExit(60000), "the program did not end");
		// Strips terminal escape sequences such as ESC[0m, leaving plain text for the Contains
		// checks.
		return Regex.Replace(output.Result, @"\x1b\[[0-9;?]*[a-zA-Z]", "");
	}

	static string Folder(bool withData) {
		var dir = Directory.CreateTempSubdirectory().FullName;
		if (withData) { Directory.CreateDirectory(Path.Combine(dir, "data/config")); }
		return dir;
	}

	/// <summary>
	/// Directory.GetFiles throws if data is absent, so this only suits folders made with
	/// Folder(true).
	/// </summary>
	static void AssertNothingWritten(string dir) {
		Assert.Empty(Directory.GetFiles(Path.Combine(dir, "data"), "*", SearchOption.AllDirectories));
	}

	[Theory]
	[InlineData("3\n1\n1\n2\n 40\n1\n/games/eg\ny ", "Fog of War:  40", "path.egoboo = /games/eg|mapview.size = 40",
		"Video.ScreenWidth = 1024|Video.ScreenHeight = 768|Video.ScreenDepth = 32|Video.FullScreen = yes",
		"Video.OpenGL.EnableBilinearMap = no|Video.OpenGL.ExtraBright = yes|Video.OpenGL.Caps.Stencil = yes")]
	[InlineData("4\n2\n2\n1\n64\n2\n\ny ", "Extra Loadpath: None", "path.egoboo = .|mapview.size = 64",
		"Video.ScreenWidth = 1280|Video.ScreenHeight = 1024|Video.ScreenDepth = 16|Video.FullScreen = no",
		"Video.OpenGL.EnableBilinearMap = yes|Video.OpenGL.ExtraBright = no")]
	public void YesSavesTheAnswers(string answers, string summary, string settings, string video, string opengl) {
		var dir = Folder(true);
		Assert.Contains(summary, Run(dir, answers));
		foreach (var (file, lines) in new[] { ("data/settings.txt", settings), ("data/config/video.cfg", video), ("data/config/opengl.cfg", opengl) }) {
			// Each listed line must appear somewhere in the file, in any order; extra lines in the
			// file are allowed.
			Assert.Subset(new HashSet<string>(File.ReadAllLines(Path.Combine(dir, file))), new HashSet<string>(lines.Split('|')));
		}
	}

	[Fact]
	public void NQuitsWithoutWriting() {
		var dir = Folder(true);
		// An x key comes before the n, so a key that is neither Y nor N is also in play.
		Assert.Contains("Press Y to save settings or N to quit.", Run(dir, "2\n2\n2\n1\n30\n2\n\nxn"));
		AssertNothingWritten(dir);
	}

	[Theory]
	[InlineData("7\n\n", "1 and 4.")]
	[InlineData("ab\n\n", "1 and 4.")]
	[InlineData("2\n2\n2\n1\n65\n\n", "4 and 64.")]
	public void WrongAnswerEndsWithError(string answers, string bounds) {
		var dir = Folder(true);
		Assert.Contains("ERROR: Value must be number between " + bounds, Run(dir, answers));
		AssertNothingWritten(dir);
	}

	[Fact]
	public void FailedSaveEndsWithError() {
		// Folder(false) creates no data folder, and the save is expected to fail with this
		// message.
		var output = Run(Folder(false), "2\n2\n2\n1\n30\n2\n\ny\n");
		Assert.Contains("Failed!", output);
		Assert.Contains("ERROR: Cannot save to file: No access.", output);
	}
}
