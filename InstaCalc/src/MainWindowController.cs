using System;
using System.Drawing;

using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.ObjCRuntime;
using MonoMac.WebKit;

using Shortcut;

namespace InstaCalc
{
	[Register ("MainWindowController")]
	public partial class MainWindowController : NSWindowController
	{
		private const string platform = "OSX";
		private string defaultShareTitle;
		private string defaultPanelTitle;
		
		#region Constructors
		// Called when created from unmanaged code
		public MainWindowController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public MainWindowController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		// Call to load from the XIB/NIB file
		public MainWindowController () : base ("MainWindow")
		{
			Initialize ();
		}

		// Shared initialization code
		public override void AwakeFromNib ()
		{
			//Call superclass methods
			base.AwakeFromNib ();

			//Save the original button titles
			this.defaultShareTitle = ShareButton.Title;
			// Titles are captured before any share changes them, so resetCopyStatus can restore
			// them.
			this.defaultPanelTitle = Panel.Title;
			
			// Delegate the WebView FinishedLoad to the method 
			this.WebView.FinishedLoad += (sender, e) => {
				// State is restored only after the page finishes loading, since the JS objects it
				// calls exist only then.
				LoadPreferences();
			};
			
			// Reads HTML out of html file, then loads it into our webView
			var htmlFile = NSBundle.MainBundle.PathForResource ("embed", "html");
			var htmlData = NSData.FromFile (htmlFile);
			WebView.MainFrame.LoadData (htmlData, "text/html", "UTF-8", new NSUrl (NSBundle.MainBundle.BundlePath));
			WebView.MainFrame.LoadRequest (new NSUrlRequest (new NSUrl (htmlFile, false)));
			
			// Delegate a context menus
			this.WebView.UIGetContextMenuItems = delegate {
				// Returning null leaves the web view with no context menu.
				return null;
			};
			
			// Set up the mainwindowcontroller object for JS access
			WebView.WindowScriptObject.SetValueForKey(this, (NSString) typeof (MainWindowController).Name);
			
			// Set up the Showhide 
			var globalShowHideMono = new MASShortcut (Keycode.I, EventModifier.Shift | EventModifier.Command);
			MASShortcut.AddGlobalHotkeyMonitor(globalShowHideMono, delegate {
			    if (Panel.IsVisible)
					NSApplication.SharedApplication.Hide(this);
				else {
					NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
					Panel.MakeKeyAndOrderFront(this);
				}
			});
			
			//Move the button on top of the close button
			var button = Panel.StandardWindowButton (NSWindowButton.CloseButton);
			var titleButtonsView = button.Superview;
			// Keeps the share button's x and size, aligning its y 4 points below the close
			// button's y.
			ShareButton.Frame = new RectangleF ( ShareButton.Frame.Location.X,
			                        button.Frame.Y - 4,
			                        ShareButton.Bounds.Width,
			                        ShareButton.Bounds.Height);
			titleButtonsView.AddSubview (ShareButton);

			//On closing the window, just hide the app
			//http://lists.ximian.com/archives/public/monomac-list/2013-March/010642.html
			Panel.WindowShouldClose += windowShouldClose;

			//Remember to save before true close
			Panel.WillClose += (object sender, EventArgs e) => {
				// Saves state whenever the panel really closes, not only on app exit.
				SavePreferences();
			};
			
			// Handle the update calc button
			ShareButton.Activated += (sender, e) => {
				ExecuteJS("InstaCalc.api.appCreate();");
			};
		}
		
		/// <summary>
		/// Returning false cancels the close and hides the app, so the panel keeps its state.
		/// </summary>
		bool windowShouldClose(NSObject sender) {
			NSApplication.SharedApplication.Hide(this);
			return false; //No standard close action
		}
		
		// Shared initialization code
		void Initialize ()
		{
		}
		
		#endregion
		
		#region Things loaded from elsewhere
		
		public void HelpClick ()
		{
			var url = "http://calculator-site.example/app/help?platform=" + platform;
			NSWorkspace.SharedWorkspace.OpenUrl (new NSUrl (url));
		}
		public void FeedbackClick ()
		{
			var url = "http://calculator-site.example/app/feedback?platform=" + platform;
			NSWorkspace.SharedWorkspace.OpenUrl (new NSUrl (url));
		}
		public void ClearRows ()
		{
			WebView.StringByEvaluatingJavaScriptFromString ("default_calc.clearRows();");
		}
		#endregion
		
		#region Save / Restore
		public void LoadPreferences ()
		{
			var savedState = NSUserDefaults.StandardUserDefaults.StringForKey("default_calc");
			// Backslashes are escaped first so the backslashes added for quotes and line breaks
			// are not doubled; a saved "a'b" becomes "a\'b" inside the single-quoted JS literal.
			var escapedState = string.IsNullOrEmpty(savedState) ? savedState
				: savedState.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r");
			var js = "default_calc.importString('" + escapedState + "'); default_calc.renderDefault();";
			// A missing or empty saved state runs the first-run script instead of importing.
			if (string.IsNullOrEmpty(savedState)) {
				js = "InstaCalc.firstrun();";
			}
			
			ExecuteJS(js);			
		}
		
		public void SavePreferences ( ) 
		{
			var jsonState = ExecuteJS("default_calc.exportString();");
			NSUserDefaults.StandardUserDefaults.SetString(jsonState, "default_calc");
		}
		#endregion
		
		#region Exposed Methods to backend
		/// <summary>
		/// Returns the script result as a string.
		/// </summary>
		public string ExecuteJS (String command) {
			return WebView.StringByEvaluatingJavaScriptFromString (command);
		}
		
		[Export("isSelectorExcludedFromWebScript:")]
		public static bool IsSelectorExcludedFromWebScript (Selector aSelector)
		{
		    // Script may call only selectors whose names begin with "JS"; every other method stays
		    // hidden from the page.
		    return aSelector.Name.StartsWith ("JS") == false;
		}

		[Export ("JSSetCalcId:")]
		public void JSSetCalcId (NSString id)
		{
			// The id from script is appended to the site root to form the shared link.
			var url = "http://calculator-site.example/" + (string) id;
			StatusArea.StringValue = url;
			Panel.Title = url;
			ShareButton.Title = "Link copied!";
			NSPasteboard.GeneralPasteboard.ClearContents();
			NSPasteboard.GeneralPasteboard.SetStringForType (url, "NSStringPboardType");
			// Restores the default titles and clears the status after 10 seconds.
			PerformSelector (new Selector ("resetCopyStatus:"), this, 10);
		}
		
		[Export ("resetCopyStatus:")]
		public void resetCopyStatus () {
			StatusArea.StringValue = string.Empty;
			ShareButton.Title = this.defaultShareTitle;
			Panel.Title = this.defaultPanelTitle;
		}
		#endregion
		
		//Strongly typed window accessor
		public new MainWindow Window {
			get {
				return (MainWindow) base.Window;
			}
		}
		
		public NSPanel MainPanel {
			get {
				return this.Panel;
			}
		}
	}
}
