/*
 * Application delegate that creates the main window controller at launch, forwards menu actions to
 * it, and saves its state on quit. Actions either call controller methods or run JavaScript in its
 * web view. Every handler uses the controller created in FinishedLaunching, so none can run before
 * launch completes.
 */
using System;
using System.Linq;

using MonoMac.ObjCRuntime;
using MonoMac.Foundation;
using MonoMac.AppKit;
namespace InstaCalc
{
	[Register ("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		MainWindowController mainWindowController;
		
		public AppDelegate ()
		{
		}
		
		public override void FinishedLaunching (NSObject notification)
		{
			mainWindowController = new MainWindowController ();
			mainWindowController.Window.MakeKeyAndOrderFront (this);
			mainWindowController.MainPanel.MakeKeyAndOrderFront (this);

			// Closes the main window once it has been ordered front, leaving the panel as the
			// visible window.
			mainWindowController.Window.PerformClose(this);
		}
		
		public override void WillTerminate (NSNotification notification)
		{
			mainWindowController.SavePreferences();
		}
				
		#region Outlets
		// As an example of how to connect events from Interface Builder to your code I have included a few
		// action handlers below.
		[Action ("HelpClick:")]
		void HelpClick (NSObject sender)
		{
			mainWindowController.HelpClick();
		}
		
		[Action ("FeedbackClick:")]
		void FeedbackClick (NSObject sender)
		{
			mainWindowController.FeedbackClick();
		}
		
		[Action ("InsertRowsClick:")]
		void InsertRowsClick (NSObject sender)
		{
			// Adds five rows, one addCell script call each.
			for (var i=0; i < 5; i++) {
				mainWindowController.ExecuteJS("default_calc.addCell();");
			}
		}
		
		[Action ("DeleteRowClick:")]
		void DeleteRowClick (NSObject sender)
		{
			mainWindowController.ExecuteJS("default_calc.deleteRow(default_calc.cells - 1);");
			
		}
		
		[Action ("ClearClick:")]
		void ClearClick (NSObject sender)
		{
			mainWindowController.ExecuteJS("default_calc.clearRows();");
		}
		#endregion
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
