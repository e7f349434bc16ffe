// Stand-in for Cocoa's nib loading, from the .xib files in the bundle.
using System.Drawing;
using System.Reflection;
using System.Xml.Linq;
using MonoMac.Foundation;
using MonoMac.ObjCRuntime;

namespace MonoMac.AppKit
{
	static class NibLoader
	{
		public static void Load (string nibName, NSObject owner)
		{
			var xib = XDocument.Load (NSBundle.MainBundle.PathForResource (nibName, "xib"));
			var objects = new Dictionary<string, NSObject> { ["-2"] = owner };
			NSObject Object (XElement e, string attribute) => objects [e.Attribute (attribute).Value];
			foreach (var element in xib.Descendants ().Where (e => e.Attribute ("id")?.Value is not (null or "-2"))) {
				var name = char.ToUpper (element.Name.LocalName [0]) + element.Name.LocalName [1..];
				if ((Runtime.Classes.GetValueOrDefault (element.Attribute ("customClass")?.Value ?? "NS" + name) ?? Runtime.Classes.GetValueOrDefault (name)) is not Type type)
					continue;
				var obj = (NSObject) (type.GetConstructor ([typeof (NSCoder)])?.Invoke ([new NSCoder (Frame (element.Element ("rect")))]) ?? Activator.CreateInstance (type));
				(type.GetProperty ("Title") ?? type.GetProperty ("StringValue"))?.SetValue (obj, (string) element.DescendantsAndSelf ().Attributes ("title").FirstOrDefault ());
				var parent = element.Ancestors ().Select (a => objects.GetValueOrDefault (a.Attribute ("id")?.Value ?? "")).FirstOrDefault (o => o != null);
				if (parent is NSWindow window)
					window.ContentView = (NSView) obj;
				else if (parent is NSView view)
					view.AddSubview ((NSView) obj);
				objects [element.Attribute ("id").Value] = obj;
			}
			foreach (var outlet in xib.Descendants ("outlet")) {
				var source = Object (outlet.Parent.Parent, "id");
				((PropertyInfo) Runtime.Member (source, outlet.Attribute ("property").Value)).SetValue (source, Object (outlet, "destination"));
			}
			foreach (var action in xib.Descendants ("action")) {
				var item = (NSMenuItem) Object (action.Parent.Parent, "id");
				item.Action = new Selector (action.Attribute ("selector").Value);
				item.Target = Object (action, "target");
			}
			// Only the owner gets AwakeFromNib here; Cocoa sends awakeFromNib to every object the
			// nib creates, as well as to the owner.
			owner.AwakeFromNib ();
		}

		static RectangleF Frame (XElement rect) => rect == null ? default
			: new RectangleF ((float) rect.Attribute ("x"), (float) rect.Attribute ("y"), (float) rect.Attribute ("width"), (float) rect.Attribute ("height"));
	}
}
