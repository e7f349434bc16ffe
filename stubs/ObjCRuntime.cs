// Stand-in for MonoMac's Objective-C runtime: a native object is its frame in a table.
using System.Drawing;
using System.Reflection;
using MonoMac.Foundation;

namespace MonoMac.ObjCRuntime
{
	static class Runtime
	{
		public static readonly List<RectangleF> Frames = [default];
		public static readonly Dictionary<string, Type> Classes = [];

		public static IntPtr Allocate ()
		{
			Frames.Add (default);
			return Frames.Count - 1;
		}

		public static void RegisterAssemblies ()
		{
			foreach (var type in AppDomain.CurrentDomain.GetAssemblies ()
				.Where (a => a == typeof (NSObject).Assembly || a.GetReferencedAssemblies ().Any (n => n.Name == "MonoMac")).SelectMany (a => a.GetTypes ()))
				if (type.GetCustomAttribute<RegisterAttribute> (false) is RegisterAttribute register)
					Classes [register.Name] = type;
		}

		public static MemberInfo Member (NSObject target, string selector) => target.GetType ().GetMembers (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.First (m => m.GetCustomAttribute<ExportAttribute> () is ExportAttribute export && (export.Selector ?? m.Name) == selector);

		public static void Send (NSObject target, string selector, object arg)
		{
			var method = (MethodInfo) Member (target, selector);
			method.Invoke (target, [.. method.GetParameters ().Select (p => arg)]);
		}
	}

	public class Selector
	{
		static readonly List<string> names = [];

		public Selector (string name) => Handle = GetHandle (name);

		public IntPtr Handle { get; }
		public string Name => names [(int) Handle];
		public static IntPtr Init => GetHandle ("init");
		public static IntPtr InitWithCoder => GetHandle ("initWithCoder:");

		public static IntPtr GetHandle (string name)
		{
			if (!names.Contains (name))
				names.Add (name);
			return names.IndexOf (name);
		}
	}

	public static class Messaging
	{
		/// <summary>
		/// No message is sent in these stubs. They return the receiver and at most store a frame,
		/// unlike the real functions, which dispatch the selector to the Objective-C object.
		/// </summary>
		public static IntPtr IntPtr_objc_msgSend (IntPtr receiver, IntPtr selector) => receiver;
		public static IntPtr IntPtr_objc_msgSend_IntPtr (IntPtr receiver, IntPtr selector, IntPtr coder) => IntPtr_objc_msgSend_RectangleF (receiver, selector, Runtime.Frames [(int) coder]);

		public static IntPtr IntPtr_objc_msgSend_RectangleF (IntPtr receiver, IntPtr selector, RectangleF frame)
		{
			Runtime.Frames [(int) receiver] = frame;
			return receiver;
		}

		public static IntPtr IntPtr_objc_msgSendSuper (IntPtr receiver, IntPtr selector) => receiver;
		public static IntPtr IntPtr_objc_msgSendSuper_IntPtr (IntPtr receiver, IntPtr selector, IntPtr coder) => IntPtr_objc_msgSend_IntPtr (receiver, selector, coder);
		public static IntPtr IntPtr_objc_msgSendSuper_RectangleF (IntPtr receiver, IntPtr selector, RectangleF frame) => IntPtr_objc_msgSend_RectangleF (receiver, selector, frame);
	}
}
