// Stand-in for MonoMac.Foundation, with a run loop.
using System.Drawing;
using System.Reflection;
using System.Text.Json;
using MonoMac.ObjCRuntime;

namespace MonoMac.Foundation
{
	public class RegisterAttribute (string name, bool isWrapper = false) : Attribute
	{
		public string Name => name;
		public bool IsWrapper => isWrapper;
	}

	public class ExportAttribute (string selector = null) : Attribute
	{
		public string Selector => selector;
	}

	public class OutletAttribute : ExportAttribute;

	public class ActionAttribute (string selector) : ExportAttribute (selector);

	public enum NSObjectFlag { Empty }

	public class NSObject
	{
		public NSObject (NSObjectFlag flag = 0) => Handle = Runtime.Allocate ();

		public NSObject (IntPtr handle) => Handle = handle;

		public IntPtr Handle { get; set; }
		public IntPtr SuperHandle => Handle;
		public bool IsDirectBinding => GetType ().GetCustomAttribute<RegisterAttribute> (false)?.IsWrapper == true;

		public virtual void AwakeFromNib () { }

		public void PerformSelector (Selector selector, NSObject withObject, double delay) => NSRunLoop.Schedule (delay, () => Runtime.Send (this, selector.Name, withObject));

		public void Dispose () { }
	}

	public class NSString (string value) : NSObject
	{
		public static explicit operator NSString (string value) => new NSString (value);
		public static explicit operator string (NSString value) => value.ToString ();
		public override string ToString () => value;
	}

	public class NSData : NSObject
	{
		internal string Path;

		public static NSData FromFile (string path) => new NSData { Path = path };
	}

	public class NSUrl (string urlString) : NSObject
	{
		public NSUrl (string path, bool isDir) : this (new Uri (path).AbsoluteUri) { }

		public string AbsoluteString => urlString;
	}

	public class NSUrlRequest (NSUrl url) : NSObject
	{
		public NSUrl Url => url;
	}

	public class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle ();
		public string BundlePath => AppContext.BaseDirectory.TrimEnd ('/');
		/// <summary>
		/// The path is returned even when no file exists there, unlike the real method, which
		/// returns null for a missing resource.
		/// </summary>
		public string PathForResource (string name, string ofType) => Path.Combine (BundlePath, name + "." + ofType);
	}

	public class NSCoder : NSObject
	{
		internal NSCoder (RectangleF frame) => Runtime.Frames [(int) Handle] = frame;
	}

	public class NSNotification : NSObject;

	public class NSUserDefaults : NSObject
	{
		static readonly string file = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
			AppDomain.CurrentDomain.FriendlyName + ".json");
		readonly Dictionary<string, string> values = File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : [];

		public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults ();
		public string StringForKey (string defaultName) => values.GetValueOrDefault (defaultName);

		public void SetString (string value, string defaultName)
		{
			values [defaultName] = value;
			File.WriteAllText (file, JsonSerializer.Serialize (values));
		}
	}

	static class NSRunLoop
	{
		static double now;
		static readonly List<(double Due, Action Fire)> timers = [];

		public static void Schedule (double delay, Action fire) => timers.Add ((now + delay, fire));

		/// <summary>
		/// Time is a counter here rather than the clock. Due timers fire in order of due time, with
		/// now jumping to each one, and the call returns without waiting, unlike Foundation's run
		/// loop, which waits in real time.
		/// </summary>
		public static void RunUntil (double seconds)
		{
			var end = now + seconds;
			while (timers.Where (t => t.Due <= end).OrderBy (t => t.Due).FirstOrDefault () is var timer && timer.Fire != null) {
				timers.Remove (timer);
				now = timer.Due;
				timer.Fire ();
			}
			now = end;
		}
	}
}
