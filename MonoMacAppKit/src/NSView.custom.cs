/*
 * Binds a native view class by pairing a managed wrapper with a native object. Each initializing
 * constructor first creates the wrapper with NSObjectFlag.Empty, then sends an init message
 * (plain, with an archive coder, or with a frame) and stores the returned pointer as Handle.
 * IsDirectBinding decides whether that message goes straight to the object or, for managed
 * subclasses, to the superclass implementation through SuperHandle.
 */
using System;
using MonoMac.ObjCRuntime;
using MonoMac.Foundation;
using System.ComponentModel;
using System.Drawing;

namespace MonoMac.AppKit
{
	[Register ("NSView", true)]
	public partial class NSView : NSResponder
	{
		/// <summary>
		/// Instance fields keep managed references to related native objects.
		/// </summary>
		object __mt_Window_var;
		object __mt_Superview_var;
		object __mt_OpaqueAncestor_var;
		object __mt_EnclosingScrollView_var;
		object __mt_InputContext_var;
		object __mt_Subviews_var;
		object __mt_Layer_var;
		object __mt_BackgroundFilters_var;
		object __mt_CompositingFilter_var;
		object __mt_ContentFilters_var;
		object __mt_Shadow_var;
		object __mt_Constraints_var;
		object __mt_NextKeyView_var;
		object __mt_PreviousKeyView_var;
		object __mt_NextValidKeyView_var;
		object __mt_PreviousValidKeyView_var;
		object __mt_PageHeader_var;
		object __mt_PageFooter_var;
		object __mt_Animator_var;
		object __mt_Animations_var;
		static MonoMac.Foundation.NSString _NSFullScreenModeApplicationPresentationOptions;
		static MonoMac.Foundation.NSString _NSFullScreenModeAllScreens;
		static MonoMac.Foundation.NSString _NSFullScreenModeSetting;
		static MonoMac.Foundation.NSString _NSFullScreenModeWindowLevel;
		static MonoMac.Foundation.NSString _NSViewFrameDidChangeNotification;
		static MonoMac.Foundation.NSString _NSViewFocusDidChangeNotification;
		static MonoMac.Foundation.NSString _NSViewBoundsDidChangeNotification;
		static MonoMac.Foundation.NSString _NSViewGlobalFrameDidChangeNotification;
		static MonoMac.Foundation.NSString _NSViewDidUpdateTrackingAreasNotification;

		/// <summary>
		/// Looked up once when the type initializes, then reused by both branches of the frame
		/// constructor.
		/// </summary>
		static readonly IntPtr selInitWithFrame_ = Selector.GetHandle ("initWithFrame:");

		[Export ("init")]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public NSView ()
			: base (NSObjectFlag.Empty)
		{
			if (IsDirectBinding) {
				// The result of init is assigned back because init may return a different object
				// than the one it received.
				Handle = Messaging.IntPtr_objc_msgSend (this.Handle, Selector.Init);
			} else {
				Handle = Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.Init);
			}
		}

		[Export ("initWithCoder:")]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public NSView (NSCoder coder)
			: base (NSObjectFlag.Empty)
		{
			if (IsDirectBinding) {
				// A null coder throws here, because coder.Handle is read before any message is
				// sent.
				Handle = Messaging.IntPtr_objc_msgSend_IntPtr (this.Handle, Selector.InitWithCoder, coder.Handle);
			} else {
				Handle = Messaging.IntPtr_objc_msgSendSuper_IntPtr (this.SuperHandle, Selector.InitWithCoder, coder.Handle);
			}
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public NSView (NSObjectFlag t)
			: base (t)
		{
		}

		/// <summary>
		/// Wraps an existing native pointer without sending any init message.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public NSView (IntPtr handle)
			: base (handle)
		{
		}

		[Export ("initWithFrame:")]
		public NSView (RectangleF frameRect)
			: base (NSObjectFlag.Empty)
		{
			if (IsDirectBinding) {
				Handle = Messaging.IntPtr_objc_msgSend_RectangleF (this.Handle, selInitWithFrame_, frameRect);
			} else {
				Handle = Messaging.IntPtr_objc_msgSendSuper_RectangleF (this.SuperHandle, selInitWithFrame_, frameRect);
			}
		}
	}
}
