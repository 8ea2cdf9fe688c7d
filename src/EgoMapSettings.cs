/*
 * Walks the user through a fixed series of console prompts: resolution, fast-and-ugly mode,
 * fullscreen, colour depth, fog of war, extra brightness and game path. Each answer is kept in a
 * local variable of Main, and a summary is printed. After the user presses Y, it writes three
 * config files in turn: data/settings.txt, data/config/video.cfg and data/config/opengl.cfg. Every
 * numeric answer is parsed with Convert.ToInt16 and range-checked, and any rejected answer calls
 * Error, which prints a message, waits for Enter and ends the process. So nothing is saved unless
 * every prompt was answered acceptably. Info is the shared helper that prints prompt text in dark
 * yellow and then restores white.
 */
using System;
using System.IO;

/// <summary>
/// Has only static members; Main drives the whole run and calls the other methods.
/// </summary>
class EgoMapSettings {
/// <summary>
/// NIL fills both bounds when Error is called with SAVEERROR, where min and max are not printed; it
/// also seeds temp before the first answer.
/// </summary>
const int NIL = -1;
/// <summary>
/// INTOUTOFBOUND and SAVEERROR are the codes Error switches on; any other code reaches its "Unknown
/// error" branch.
/// </summary>
const int INTOUTOFBOUND = 1;
const int SAVEERROR = 0;

//main
public static void Main() {
//set up all vars
String displayText = "-1";
int temp = NIL;
ConsoleKeyInfo cmd;

// These defaults are overwritten by every accepted answer, because a rejected answer ends the
// program before anything is saved.
int videoResX = 800;
int videoResY = 600;
int fogOfWar = 30;
String videoDepth = "16";
bool fullscreen = false;
String extraPath = ".";
bool fastnugly = false;
bool extrabright = false;

//set colors to DOS style
Console.BackgroundColor = ConsoleColor.Gray;
Console.ForegroundColor = ConsoleColor.DarkGreen;

//print the application name
Console.WriteLine("  EGOMAP PREFERENCE SETTINGS   ");
Console.WriteLine("-------------------------------\n");
// Only the header uses dark green on gray; everything after it starts as white on black.
Console.BackgroundColor = ConsoleColor.Black;
Console.ForegroundColor = ConsoleColor.White;

//gather basic info, resolution
Info("This utility program allows you to set various EgoMap settings.");
Info("\n\nSelect Resolution: ");
Console.WriteLine("\n  (1) - 640x400");
Console.WriteLine("  (2) - 800x600");
Console.WriteLine("  (3) - 1024x768");
Console.WriteLine("  (4) - 1280x1024");
// Convert.ToInt16 throws on non-numeric text or on values outside the 16-bit range, such as
// "40000", and the catch sends these to Error; a null line at end of input becomes 0 instead and
// is rejected by the default branch.
try { temp = Convert.ToInt16(Console.ReadLine()); } catch { Error(INTOUTOFBOUND, 1, 4); }
finally{
// Only 1 to 4 pick a resolution: input 3 gives 1024x768, while input 5 parses fine but falls to
// default and exits through Error.
switch (temp) {
    case 1: 
        videoResX = 640; 
        videoResY = 400;
        break;
    case 2:
        videoResX = 800;
        videoResY = 600;
        break;
    case 3:
        videoResX = 1024;
        videoResY = 768;
        break;
    case 4:
        videoResX = 1280;
        videoResY = 1024;
        break;
    default:
        Error(INTOUTOFBOUND, 1, 4);
        break; }
        
Info("\nYou chose resolution: ");
Console.Write(videoResX + "x" + videoResY);
}

//fast ugly mode?
Info("\n\nFast'n Ugly Mode?: ");
Console.Write("\n  (1) Yes! Better performance.");
Console.Write("\n  (2) No! Good quality!\n");
try { temp = Convert.ToInt16(Console.ReadLine()); } catch { Error(INTOUTOFBOUND, 1, 2); } 
finally {
// Answer 1 turns fast-and-ugly on, which SaveOpenGLVideo later writes as bilinear filtering
// disabled.
if (temp == 2) { fastnugly = false; }
else if (temp == 1) { fastnugly = true; }
else { Error(INTOUTOFBOUND, 1, 2); }}

if (fastnugly) { Info("\nYou are running EgoMap in Fast and Ugly mode."); } 
else { Info("\nEgoMap is running with full texture filtering."); }
	

//run in fullscreen?
Info("\n\nRun in fullscreen? (Default: Off)");
Console.Write("\n  (1) Yes");
Console.Write("\n  (2) No\n");

try { temp = Convert.ToInt16(Console.ReadLine()); } 
catch { Error(INTOUTOFBOUND, 1, 2); }
finally {
// displayText records the choice as "on." or "off." for the message printed below.
if (temp == 1) { fullscreen = true; displayText = "on."; }
else if (temp == 2) { fullscreen = false; displayText = "off."; }
else { Error(INTOUTOFBOUND, 1, 2); }}

// The message appears only when fullscreen is on, so displayText is "on." at that point.
if (fullscreen) { Info("\nFull screen is "+ displayText); }
	
//screen depth
Info("\n\nSet screen depth: ");
Console.Write("\n  (1) Low  - 16 bits");
Console.Write("\n  (2) High - 32 bits\n");
try { temp = Convert.ToInt16(Console.ReadLine()); } 
catch { Error(INTOUTOFBOUND, 1, 2); }
finally {
// The depth stays a string, "16" or "32", because SaveVideo writes it straight into video.cfg.
if (temp == 1) { videoDepth = "16"; }
else if (temp == 2) { videoDepth = "32"; }
else { Error(INTOUTOFBOUND, 1, 2); }}
Info("\nScreendepth is now " + videoDepth + " bits.");
	
//fog of war
Info("\n\nEnter fog of war value.");
Console.WriteLine("\nControls how large of a viewing area is used in the map view.");
Console.WriteLine("\"fog of war\" style to keep it usable on lower end graphics cards.");
Console.WriteLine(	"\nDefault Value:  30");
Console.WriteLine(	  "Highest Value:      64");
	
// Pressing Enter on an empty line does not keep 30: Convert.ToInt16 throws on empty text and Error
// ends the program.
displayText = Console.ReadLine();
// displayText is reused here to hold the raw fog text. The summary prints that text, not the parsed
// number, so " 30" shows with its space.
try { fogOfWar = Convert.ToInt16(displayText); } 
catch { Error(INTOUTOFBOUND, 4, 64); }
finally { if (4 > fogOfWar || fogOfWar > 64) { Error(INTOUTOFBOUND, 4, 64); } }
// Reaching here means the value parsed and lies in 4 to 64 inclusive; "3" fails the 4 > fogOfWar
// test and "65" fails the upper one, and both exit through Error.
Info("\nFog of war value " + displayText);

//extra bright?
Info("\n\nExtra bright? (Recommended: Off): ");
Console.Write("\n  (1) On");
Console.Write("\n  (2) Off\n");

try { temp = Convert.ToInt16(Console.ReadLine()); } 
catch { Error(INTOUTOFBOUND, 1, 2); }
finally {
// Extra brightness becomes ExtraBright = yes in opengl.cfg.
if (temp == 1) { extrabright = true; }
else if (temp == 2) { extrabright = false; }
else { Error(INTOUTOFBOUND, 1, 2); }}

if (extrabright) { Info("\nExtra brightness is enabled."); }

//put extra path
Info("\n\nPut full path to your Egoboo folder here.");
Console.WriteLine("\nThis is optional. If you do it, EgoMap will automatically load all");
Console.WriteLine("modules it finds in your game folder. This is not needed if EgoMap");
Console.WriteLine("already resides in your game folder. Press ENTER to skip.");
Console.WriteLine("Example: C:/MyGames/Egoboo (Note: If this is incorrect, EgoMap may freeze.)");
Console.Write("Path: ");

extraPath = Console.ReadLine();
// An empty answer becomes ".", which the summary shows as "None" and SavePreferences writes as
// path.egoboo = . ; a typed "." looks the same in both places.
if (extraPath == "") { extraPath = "."; }

//print what we have

Info("\n\n\n---------------------------");
Console.WriteLine("\nYOUR EGOMAP SETTINGS");

Info("Resolution: ");
Console.Write(videoResX + "x" + videoResY);

Info("\nFast and Ugly?: ");
if (fastnugly) { Console.Write("Yes :("); }
else { Console.Write("No :)"); }

Info("\nFull Screen: ");
if (fullscreen) { Console.Write("Yes"); }
else { Console.Write("No"); }

Info("\nScreen Depth: ");
Console.Write(videoDepth);

Info("\nFog of War: ");
Console.Write(displayText);

Info("\nExtra Brightness: ");
if (extrabright) { Console.Write("Yes"); }
else { Console.Write("No"); }

Info("\nExtra Loadpath: ");
if (extraPath == ".") { Console.Write("None"); }
else { Console.Write(extraPath); }

Info("\n\nPress Y to save settings or N to quit.");

bool done = false;
// Loops until Y or N. ConsoleKey ignores Shift, so either letter case works, and any other key is
// read and ignored. N exits with Environment.ExitCode, 0 unless set elsewhere.
while (!done)
{
	cmd = Console.ReadKey();
	if(cmd.Key == ConsoleKey.Y){ done = true; }
	else if (cmd.Key == ConsoleKey.N){ Environment.Exit(Environment.ExitCode); }
}

// The saves run in this order, and each save's catch calls Error, which ends the program, so a
// failure in one file stops the later files from being written.
SavePreferences(fogOfWar, extraPath);
SaveVideo(videoResX, videoResY, fullscreen, videoDepth);
SaveOpenGLVideo(fastnugly, extrabright);

Info("\n\nPress any key to quit.");
Console.ReadKey();


} //main end

	/// <summary>
	/// Every prompt goes through Info so it stands out in dark yellow; it always leaves the colour
	/// white, which the plain Console.Write lines after it rely on.
	/// </summary>
	public static void Info(String message) {
		Console.ForegroundColor = ConsoleColor.DarkYellow;
		Console.Write(message);
		Console.ForegroundColor = ConsoleColor.White;}
	
	/// <summary>
	/// Writes data/config/video.cfg relative to the working directory; StreamWriter replaces any
	/// existing file, and a missing data/config folder or denied access throws into the catch,
	/// which reports and exits through Error.
	/// </summary>
	public static void SaveVideo(int X, int Y, bool fullscreen, String depth) {
		try {
		
		Console.Write("Saving video settings... ");
		StreamWriter settings = new StreamWriter("data/config/video.cfg");
		
		settings.WriteLine("; Width/height of CrystalSpace visual");
		settings.WriteLine("Video.ScreenWidth = " + X);
		settings.WriteLine("Video.ScreenHeight = " + Y);
		settings.WriteLine("; Screen depth (currently supports 8, 15, 16, and 32 bits, NO 24 bits!)");
		settings.WriteLine("Video.ScreenDepth = " + depth);
		settings.WriteLine("; Use full-screen mode if available");
		if (fullscreen) { settings.WriteLine("Video.FullScreen = yes"); }
		else { settings.WriteLine("Video.FullScreen = no"); }
		
		settings.WriteLine("; Use libshm if available (X-Windows only)");
		settings.WriteLine("Video.XSHM = yes");
		settings.WriteLine("; Simulate another depth (supported only by some video drivers)");
		// The leading ";" makes this entry a comment line like the descriptions around it, so
		// SimulateDepth stays disabled.
		settings.WriteLine(";Video.SimulateDepth = 8");
		settings.WriteLine("; Use system mouse cursor (yes) or software-simulated (no)");
		settings.WriteLine("Video.SystemMouseCursor = yes");
		
		settings.Close();
		} catch(Exception) {
			Console.ForegroundColor = ConsoleColor.Red;
			Console.WriteLine("Failed!");
			Error(SAVEERROR, NIL, NIL);
		} finally { Console.ForegroundColor = ConsoleColor.DarkGreen;
		Console.WriteLine("Success!");
		Console.ForegroundColor = ConsoleColor.White; }
	}

/// <summary>
/// Only two lines depend on the user: fast-and-ugly writes EnableBilinearMap = no instead of yes,
/// and extra bright writes ExtraBright = yes instead of no; every other line is fixed text.
/// </summary>
public static void SaveOpenGLVideo(bool fastnugly, bool extrabright) {
		try {
		String bright = "no";
		String bilin = "yes";
		Console.Write("\nSaving OpenGL specific stuff... ");
		
		if (fastnugly) { bilin = "no"; }
		if (extrabright) { bright = "yes"; }
		
		StreamWriter settings = new StreamWriter("data/config/opengl.cfg");
		settings.WriteLine(";---------------------------------------------------------");
		settings.WriteLine("; OpenGL specific stuff");
		settings.WriteLine("; NOTE READ THIS: This file has been modified by the settings setup");
		settings.WriteLine("; Read opengl.cfg.txt for original full file.");
		settings.WriteLine(";---------------------------------------------------------");
		settings.WriteLine("");
		settings.WriteLine("Video.OpenGL.Caps.Stencil = yes");
		settings.WriteLine("Video.OpenGL.Caps.NeedScreenClipping = yes");
		settings.WriteLine("Video.OpenGL.Caps.HWPlanes = 6");
		settings.WriteLine("Video.OpenGL.ClipOptional = auto");
		settings.WriteLine("Video.OpenGL.ClipRequired = auto");
		settings.WriteLine("Video.OpenGL.ClipOuter = auto");
		settings.WriteLine("Video.OpenGL.EnableDither = yes");
		settings.WriteLine("Video.OpenGL.LightmapMode = multiplydouble");
		
		//params
		settings.WriteLine("\nVideo.OpenGL.EnableBilinearMap = "+bilin);
		settings.WriteLine("Video.OpenGL.ExtraBright = "+bright);
		
		
		settings.WriteLine("\nVideo.OpenGL.HintPerspectiveFast = no");
		settings.WriteLine("Video.OpenGL.SuperLightMapNum = 10");
		settings.WriteLine("Video.OpenGL.ProceduralTexture = software");
		settings.WriteLine("Video.OpenGL.BlendMipmap = no");
		settings.Close();
		
		} catch(Exception) {
		Console.ForegroundColor = ConsoleColor.Red;
		Console.WriteLine("Failed!");
		Error(SAVEERROR, NIL, NIL);
		} finally {
		Console.ForegroundColor = ConsoleColor.DarkGreen;
		Console.WriteLine("Success!");
		Console.ForegroundColor = ConsoleColor.White;
		}}
		
		/// <summary>
		/// Writes data/settings.txt with path.egoboo from the path prompt and mapview.size from the
		/// fog value, already checked to lie in 4 to 64; the misc entries are fixed.
		/// </summary>
		public static void SavePreferences(int newfogofwar, String newpath)
		{
		try {
		
		Console.Write("\nSaving preferences... ");
		StreamWriter settings = new StreamWriter("data/settings.txt");
		settings.WriteLine(";---------------------------------------------------------");
		settings.WriteLine("; EgoMap OPTIONS SETTINGS");
		settings.WriteLine(";---------------------------------------------------------");
		settings.WriteLine("");
		settings.WriteLine(";----------------------");
		settings.WriteLine(";  path.egoboo = put full path here");
		settings.WriteLine(";  Example: C:/Games/Egoboo");
		settings.WriteLine(";----------------------");
		settings.WriteLine("path.egoboo = "+ newpath);
		settings.WriteLine("");
		settings.WriteLine(";----------------------");
		settings.WriteLine("; Controls how large of a viewing area is used in the map view.");
		settings.WriteLine("; \"fog of war\" style to keep it usable on lower end graphics cards.");
		settings.WriteLine(";");
		settings.WriteLine("; Recommended Value:  30");
		settings.WriteLine("; Highest Value:      64");
		settings.WriteLine(";----------------------");
		settings.WriteLine("mapview.size = " + newfogofwar);

settings.WriteLine("\n\n");
settings.WriteLine(";---------------------------------------------------------");
settings.WriteLine("; Settings for defaults (should not be needed to modify)");
settings.WriteLine(";---------------------------------------------------------");
settings.WriteLine("; number:");
settings.WriteLine("misc.int = 5");
settings.WriteLine("");
settings.WriteLine("; bool:");
settings.WriteLine("misc.bool = true");
settings.WriteLine("");
settings.WriteLine("; string:");
settings.WriteLine("misc.string = icon.png");

settings.Close();
} catch(Exception) {
			Console.ForegroundColor = ConsoleColor.Red;
			Console.WriteLine("Failed!");
			Error(SAVEERROR, NIL, NIL);
		} finally { Console.ForegroundColor = ConsoleColor.DarkGreen;
		Console.WriteLine("Success!");
		Console.ForegroundColor = ConsoleColor.White; }

}

/// <summary>
/// Reports a problem and ends the program: TYPE picks the message, and min and max are printed only
/// for INTOUTOFBOUND, so Error(INTOUTOFBOUND, 4, 64) prints "between 4 and 64".
/// </summary>
public static void Error(int TYPE, int min, int max)
	{
	Console.ForegroundColor = ConsoleColor.Red;
	switch (TYPE)
	{
		case INTOUTOFBOUND:
		Console.WriteLine("ERROR: Value must be number between {0:G} and {1:G}.", min, max);
		break;
		case SAVEERROR:
		Console.WriteLine("ERROR: Cannot save to file: No access.");
		break;
		default:
		Console.WriteLine("ERROR: Unknown error occured.");
		break;
	}
	// Waits for Enter so the message can be read, then exits the process, so callers never get
	// control back.
	Console.ReadLine();
	Environment.Exit(Environment.ExitCode);
	} //error

}
