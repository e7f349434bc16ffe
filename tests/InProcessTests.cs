/*
 * Builds the app's main window controller once inside the test process, in the static constructor,
 * so the tests can inspect its objects directly instead of through console output. Init must come
 * first so that Register-attributed classes are known before the controller is built, and
 * RunUntil(0) then fires the timers already due.
 */
using System.Drawing;
using InstaCalc;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Xunit;

namespace Tests
{
	[Register ("TestView")]
	class TestView (RectangleF frame) : NSView (frame);

	public class InProcessTests
	{
		static readonly MainWindowController controller;

		static InProcessTests ()
		{
			NSApplication.Init ();
			controller = new MainWindowController ();
			NSRunLoop.RunUntil (0);
		}

		[Fact]
		public void PageScriptReachesOnlyTheJsSelectors ()
		{
			Assert.Equal ("JSSetCalcId_ function", controller.ExecuteJS ("Object.keys(MainWindowController) + ' ' + typeof MainWindowController.JSSetCalcId_"));
		}

		[Fact]
		public void ShareButtonMovesIntoThePanelsTitleBar ()
		{
			var panel = controller.MainPanel;
			var close = panel.StandardWindowButton (NSWindowButton.CloseButton);
			var share = (NSButton) close.Superview.Subviews [1];
			Assert.Equal (new RectangleF (250, close.Frame.Y - 4, 64, 22), share.Frame);
			Assert.DoesNotContain (share, panel.ContentView.Descendants ());
		}

		[Fact]
		public void ViewsKeepTheirFramesThroughEachConstructor ()
		{
			var framed = new NSView (new RectangleF (1, 2, 30, 40));
			var coded = new NSView (new NSCoder (new RectangleF (5, 6, 70, 80)));
			var subclassed = new TestView (new RectangleF (9, 8, 7, 6));
			var wrapper = new NSView (framed.Handle);
			// Bounds keeps framed's size at origin zero, and wrapper reuses framed's handle, so it
			// reads the same frame slot.
			Assert.Equal ([new (1, 2, 30, 40), new (0, 0, 30, 40), new (5, 6, 70, 80), new (9, 8, 7, 6), new (1, 2, 30, 40)],
				new RectangleF[] { framed.Frame, framed.Bounds, coded.Frame, subclassed.Frame, wrapper.Frame });
		}
	}
}
