using MonoMac.Foundation;

namespace InstaCalc
{
	partial class MainWindowController
	{
		[Outlet]
		MonoMac.AppKit.NSButton ClickMeButton { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField OutputLabel { get; set; }

		[Outlet]
		MonoMac.WebKit.WebView WebView { get; set; }

		[Outlet]
		MonoMac.AppKit.NSPanel Panel { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton ClearButton { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton ShareButton { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton ShareIcon { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField LinkLabel { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField StatusArea { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (ClickMeButton != null) {
				ClickMeButton.Dispose ();
				ClickMeButton = null;
			}

			if (OutputLabel != null) {
				OutputLabel.Dispose ();
				OutputLabel = null;
			}

			if (WebView != null) {
				WebView.Dispose ();
				WebView = null;
			}

			if (Panel != null) {
				Panel.Dispose ();
				Panel = null;
			}

			if (ClearButton != null) {
				ClearButton.Dispose ();
				ClearButton = null;
			}

			if (ShareButton != null) {
				ShareButton.Dispose ();
				ShareButton = null;
			}

			if (ShareIcon != null) {
				ShareIcon.Dispose ();
				ShareIcon = null;
			}

			if (LinkLabel != null) {
				LinkLabel.Dispose ();
				LinkLabel = null;
			}

			if (StatusArea != null) {
				StatusArea.Dispose ();
				StatusArea = null;
			}
		}
	}
}
