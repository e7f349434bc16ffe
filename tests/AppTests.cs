/*
 * Runs the built app as a child dotnet process, writes console commands to its standard input and
 * checks the screens it prints back. Every Run within one test shares a temporary HOME made for
 * that test instance, so rows saved by one run are seen by the next. xUnit's fresh instance per
 * test keeps the tests apart. The output is split at each echoed prompt, so element 0 is the start
 * screen and element n is the output after the nth command.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class AppTests
	{
		readonly string home = Directory.CreateTempSubdirectory ().FullName;

		string[] Run (params string[] commands)
		{
			var start = new ProcessStartInfo ("dotnet", [AppContext.BaseDirectory + "InstaCalc.dll"]) { RedirectStandardInput = true, RedirectStandardOutput = true };
			start.Environment ["HOME"] = home;
			// On Unix, .NET puts ApplicationData under XDG_CONFIG_HOME when it is set, and under
			// HOME/.config otherwise, so removing it keeps the saved defaults inside the temporary
			// HOME.
			start.Environment.Remove ("XDG_CONFIG_HOME");
			using var app = Process.Start (start);
			app.StandardInput.Write (string.Join ("\n", commands));
			// Closing input makes the app's ReadLine return null, which ends its command loop and
			// terminates it, so the last command needs no trailing newline.
			app.StandardInput.Close ();
			// The lookbehind splits only at a prompt that starts a line and leaves the newline
			// with the piece before it: A\n> quit\nB gives A\n and quit\nB.
			return Regex.Split (app.StandardOutput.ReadToEnd (), "(?<=\n)> ");
		}

		static string Rows (string screen) => string.Join (",", screen.Split ('\n').Where (l => l.StartsWith ("  [")).Select (l => l [2..]));

		[Fact]
		public void StartShowsOnlyThePanelWithTheStarterRows ()
		{
			Assert.Equal ("menu: Help | Feedback | Insert Rows | Delete Row | Clear | Quit\nwindow \"Calculator\"\n  button \"\"\n  button \"Share\"\n"
				+ "  [Type a sum on each row]\n  [2+2] = 4\n  [(15+5)*3] = 60\n  [100/8] = 12.5\n  field \"\"\n", Run () [0]);
		}

		[Fact]
		public void HelpAndFeedbackOpenTheSiteAndUnknownCommandsAreSaid ()
		{
			Assert.Equal (["Help\nopen http://calculator-site.example/app/help?platform=OSX", "Feedback\nopen http://calculator-site.example/app/feedback?platform=OSX", "hello\nunknown command: hello"],
				Run ("Help", "Feedback", "hello") [1..].Select (s => s [..s.IndexOf ("\nwindow")]));
		}

		[Fact]
		public void HotkeyHidesAndShowsThePanel ()
		{
			var screens = Run ("key Shift+Command+I", "key Shift+Command+I");
			Assert.Equal ("key Shift+Command+I\n(hidden)\n", screens [1]);
			Assert.EndsWith (screens [0] [screens [0].IndexOf ("\nwindow")..], screens [2]);
		}

		[Fact]
		public void ClosingThePanelHidesTheAppAndKeepsItsRows ()
		{
			var screens = Run ("type 1 2+3*4", "type 2 hello", "close", "key Shift+Command+I");
			Assert.Equal ("close\n(hidden)\n", screens [3]);
			Assert.StartsWith ("[2+3*4] = 14,[hello],", Rows (screens [4]));
		}

		[Fact]
		public void MenuInsertsDeletesAndClearsRows ()
		{
			var screens = Run ("Insert Rows", "type 9 3", "Delete Row", "Clear");
			Assert.EndsWith ("= 12.5,[],[],[],[],[3] = 3", Rows (screens [2]));
			Assert.EndsWith ("= 12.5,[],[],[],[]", Rows (screens [3]));
			Assert.Equal ("[],[],[],[],[],[],[],[]", Rows (screens [4]));
		}

		[Fact]
		public void ShareCopiesTheLinkForTenSeconds ()
		{
			var screens = Run ("click Share", "wait 9", "wait 2");
			Assert.Matches ("^click Share\npasteboard NSStringPboardType: (http://calculator-site.example/\\w+)\nwindow \"\\1\"\n  button \"\"\n  button \"Link copied!\"\n(.*\n)*  field \"\\1\"\n$", screens [1]);
			Assert.Contains ("Link copied!", screens [2]);
			Assert.Matches ("window \"Calculator\"\n  button \"\"\n  button \"Share\"\n(.*\n)*  field \"\"\n$", screens [3]);
		}

		[Fact]
		public void QuitSavesTheRowsAndTheNextStartRestoresThemExactly ()
		{
			Run ("type 1 it's \"quoted\" \\ here", "quit");
			Assert.StartsWith ("[it's \"quoted\" \\ here],[2+2] = 4,", Rows (Run () [0]));
		}
	}
}
