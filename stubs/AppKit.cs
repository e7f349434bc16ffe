// Stand-in for MonoMac.AppKit, run from the console.
using System.Drawing;
using MonoMac.Foundation;
using MonoMac.ObjCRuntime;
using MonoMac.WebKit;
using Shortcut;

namespace MonoMac.AppKit
{
	public class NSResponder : NSObject
	{
		public NSResponder (NSObjectFlag t = 0) : base (t) { }

		public NSResponder (IntPtr handle) : base (handle) { }
	}

	public partial class NSView
	{
		public RectangleF Frame {
			get => Runtime.Frames [(int) Handle];
			set => Runtime.Frames [(int) Handle] = value;
		}

		public RectangleF Bounds => new (PointF.Empty, Frame.Size);
		public NSView Superview => (NSView) __mt_Superview_var;
		internal List<NSView> Subviews => (List<NSView>) (__mt_Subviews_var ??= new List<NSView> ());

		public void AddSubview (NSView aView)
		{
			aView.Superview?.Subviews.Remove (aView);
			Subviews.Add (aView);
			aView.__mt_Superview_var = this;
		}

		internal IEnumerable<NSView> Descendants () => Subviews.SelectMany (v => v.Descendants ().Prepend (v));
		internal virtual IEnumerable<string> ScreenLines () => [];
	}

	[Register ("NSButton", true)]
	public class NSButton : NSView
	{
		public NSButton (NSCoder coder) : base (coder) { }

		public NSButton (RectangleF frameRect) : base (frameRect) { }

		public string Title { get; set; }
		public event EventHandler Activated;
		internal void PerformClick () => Activated (this, EventArgs.Empty);
		internal override IEnumerable<string> ScreenLines () => ["button \"" + Title + "\""];
	}

	[Register ("NSTextField", true)]
	public class NSTextField (NSCoder coder) : NSView (coder)
	{
		public string StringValue { get; set; }
		internal override IEnumerable<string> ScreenLines () => ["field \"" + StringValue + "\""];
	}

	public enum NSWindowButton { CloseButton }

	[Register ("NSWindow", true)]
	public class NSWindow : NSResponder
	{
		internal static readonly List<NSWindow> Windows = [];
		internal static NSWindow KeyWindow;
		bool visible;
		NSButton closeButton;

		public NSWindow (IntPtr handle) : base (handle) { }

		public NSWindow (NSCoder coder) => Windows.Add (this);

		public string Title { get; set; }
		public NSView ContentView { get; set; }
		public bool IsVisible => visible && !NSApplication.Hidden;
		public event Func<NSObject, bool> WindowShouldClose;
		public event EventHandler WillClose;

		public void MakeKeyAndOrderFront (NSObject sender)
		{
			visible = true;
			KeyWindow = this;
		}

		public void PerformClose (NSObject sender)
		{
			if (WindowShouldClose?.Invoke (sender) ?? true) {
				WillClose?.Invoke (this, EventArgs.Empty);
				visible = false;
			}
		}

		/// <summary>
		/// The argument is ignored in this stub, and a close button in a new title-bar view is made
		/// on the first call; AppKit returns the window's existing button of the kind asked for.
		/// </summary>
		public NSButton StandardWindowButton (NSWindowButton b)
		{
			if (closeButton == null) {
				closeButton = new NSButton (new RectangleF (7, 3, 14, 16));
				closeButton.Activated += (sender, e) => PerformClose (closeButton);
				new NSView (new RectangleF (0, 0, ContentView.Frame.Width, 22)).AddSubview (closeButton);
			}
			return closeButton;
		}

		internal IEnumerable<NSView> Views => (closeButton?.Superview.Descendants () ?? []).Concat (ContentView.Descendants ());
	}

	[Register ("NSPanel", true)]
	public class NSPanel (NSCoder coder) : NSWindow (coder);

	public class NSWindowController : NSResponder
	{
		public NSWindowController (IntPtr handle) : base (handle) { }

		public NSWindowController (NSCoder coder) { }

		public NSWindowController (string windowNibName) => NibLoader.Load (windowNibName, this);

		[Export ("window")]
		public NSWindow Window { get; set; }
	}

	public class NSApplicationDelegate : NSObject
	{
		public virtual void FinishedLaunching (NSObject notification) { }

		public virtual void WillTerminate (NSNotification notification) { }
	}

	[Register ("NSMenuItem", true)]
	public class NSMenuItem : NSObject
	{
		internal static readonly List<NSMenuItem> Items = [];

		public NSMenuItem (NSCoder coder) => Items.Add (this);

		public string Title { get; set; }
		public NSObject Target { get; set; }
		public Selector Action { get; set; }
	}

	[Register ("NSApplication", true)]
	public class NSApplication : NSResponder
	{
		internal static bool Hidden;

		public static NSApplication SharedApplication { get; } = new NSApplication ();

		[Export ("delegate")]
		public NSApplicationDelegate Delegate { get; set; }

		public static void Init () => Runtime.RegisterAssemblies ();

		/// <summary>
		/// Unlike AppKit, whose Main hands control to Cocoa's event loop, this stub loads MainMenu,
		/// calls FinishedLaunching itself, then runs one console command per input line until input
		/// ends.
		/// </summary>
		public static void Main (string[] args)
		{
			var app = SharedApplication;
			NibLoader.Load ("MainMenu", app);
			app.Delegate.FinishedLaunching (app);
			NSRunLoop.RunUntil (0);
			Console.WriteLine ("menu: " + string.Join (" | ", NSMenuItem.Items.Select (i => i.Title)));
			PrintScreen ();
			for (string line; (line = Console.ReadLine ()) != null; PrintScreen ()) {
				Console.WriteLine ("> " + line);
				try {
					Run (line, line.Split (' ', 3));
				} catch (SystemException) {
					Console.WriteLine ("unknown command: " + line);
				}
			}
			app.Terminate (app);
		}

		static void Run (string line, string[] words)
		{
			var views = NSWindow.Windows.Where (w => w.IsVisible).SelectMany (w => w.Views);
			if (NSMenuItem.Items.FirstOrDefault (i => i.Title == line) is NSMenuItem item)
				Runtime.Send (item.Target, item.Action.Name, item);
			else if (words [0] == "click")
				views.OfType<NSButton> ().First (b => b.Title == line.Substring (6)).PerformClick ();
			else if (words [0] == "type")
				views.OfType<WebView> ().First ().Type (int.Parse (words [1]), words [2]);
			else if (words [0] == "key")
				MASShortcut.Press (words [1]);
			else if (line == "close")
				NSWindow.KeyWindow.StandardWindowButton (NSWindowButton.CloseButton).PerformClick ();
			else if (words [0] == "wait")
				NSRunLoop.RunUntil (double.Parse (words [1]));
			else if (line == "quit")
				SharedApplication.Terminate (null);
			else
				throw new InvalidOperationException ();
			NSRunLoop.RunUntil (0);
		}

		static void PrintScreen ()
		{
			if (Hidden)
				Console.WriteLine ("(hidden)");
			foreach (var window in NSWindow.Windows.Where (w => w.IsVisible))
				Console.WriteLine ("window \"" + window.Title + "\"" + string.Concat (window.Views.SelectMany (v => v.ScreenLines ()).Select (l => "\n  " + l)));
		}

		[Export ("terminate:")]
		public void Terminate (NSObject sender)
		{
			Delegate.WillTerminate (new NSNotification ());
			Environment.Exit (0);
		}

		public void Hide (NSObject sender) => Hidden = true;
		public void ActivateIgnoringOtherApps (bool flag) => Hidden = false;
	}

	public class NSWorkspace : NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace ();
		/// <summary>
		/// Prints the URL instead of opening it, unlike AppKit, which opens it in the default
		/// application.
		/// </summary>
		public void OpenUrl (NSUrl url) => Console.WriteLine ("open " + url.AbsoluteString);
	}

	public class NSPasteboard : NSObject
	{
		public static NSPasteboard GeneralPasteboard { get; } = new NSPasteboard ();

		/// <summary>
		/// This method has an empty body in this stub, unlike AppKit, where it empties the
		/// pasteboard.
		/// </summary>
		public void ClearContents () { }

		public void SetStringForType (string str, string dataType) => Console.WriteLine ("pasteboard " + dataType + ": " + str);
	}
}
