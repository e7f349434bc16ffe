// Stand-in for MonoMac.WebKit: a web view, its own frame and script object, over AngleSharp.Js.
using System.Reflection;
using System.Text;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Dom.Events;
using AngleSharp.Html.Dom;
using AngleSharp.Scripting;
using Jint;
using Jint.Native;
using Jint.Runtime;
using Jint.Runtime.Interop;
using MonoMac.AppKit;
using MonoMac.Foundation;
using MonoMac.ObjCRuntime;

namespace MonoMac.WebKit
{
	[Register ("WebView", true)]
	public class WebView : NSView
	{
		readonly JsScriptingService scripting = new ();
		readonly Dictionary<string, NSObject> scriptObjects = [];
		IDocument document;
		Engine engine;
		int loads;

		public WebView (NSCoder coder) : base (coder) { }

		public WebView MainFrame => this;
		public WebView WindowScriptObject => this;
		public Func<NSMenuItem[]> UIGetContextMenuItems { get; set; }
		public event EventHandler FinishedLoad;

		public void LoadData (NSData data, string mimeType, string textEncodingName, NSUrl baseUrl) => Load (File.ReadAllText (data.Path, Encoding.GetEncoding (textEncodingName)));
		/// <summary>
		/// Only file: URLs load in this stub; any other URL loads nothing and raises no
		/// FinishedLoad, unlike WebKit, which fetches it from the network.
		/// </summary>
		public void LoadRequest (NSUrlRequest request) => Load (request.Url.AbsoluteString.StartsWith ("file:") ? File.ReadAllText (new Uri (request.Url.AbsoluteString).LocalPath) : null);

		void Load (string html)
		{
			var load = ++loads;
			NSRunLoop.Schedule (0, () => {
				if (load != loads || html == null)
					return;
				document = BrowsingContext.New (Configuration.Default.With (scripting)).OpenAsync (r => r.Content (html)).Result;
				engine = scripting.GetOrCreateJint (document);
				foreach (var scriptObject in scriptObjects)
					Expose (scriptObject.Key, scriptObject.Value);
				FinishedLoad?.Invoke (this, EventArgs.Empty);
			});
		}

		public string StringByEvaluatingJavaScriptFromString (string script) => engine.Evaluate (script) is var result && (result.IsNull () || result.IsUndefined ()) ? "" : result.ToString ();

		internal void Type (int n, string text)
		{
			var input = document.QuerySelectorAll<IHtmlInputElement> ("input").ElementAt (n - 1);
			input.Value = text;
			input.Dispatch (new Event ("input"));
		}

		internal override IEnumerable<string> ScreenLines () => document == null ? [] : Text (document.Body).Split ('\n').Select (l => l.Trim ()).Where (l => l != "");

		static string Text (INode node) => node switch {
			IHtmlInputElement input => "[" + input.Value + "] ",
			IHtmlScriptElement => "",
			IText text => text.Data,
			_ => (node is IHtmlDivElement ? "\n" : "") + string.Concat (node.ChildNodes.Select (Text)),
		};

		public void SetValueForKey (NSObject value, NSString key)
		{
			scriptObjects [(string) key] = value;
			Expose ((string) key, value);
		}

		void Expose (string key, NSObject target)
		{
			if (engine == null)
				return;
			var methods = target.GetType ().GetMethods ();
			var exclude = methods.FirstOrDefault (m => m.GetCustomAttribute<ExportAttribute> ()?.Selector == "isSelectorExcludedFromWebScript:");
			var scriptObject = new JsObject (engine);
			foreach (var method in methods) {
				var selector = method.GetCustomAttribute<ExportAttribute> ()?.Selector;
				if (selector != null && exclude?.Invoke (null, [new Selector (selector)]) is not true)
					scriptObject.Set (selector.Replace (':', '_'), new ClrFunction (engine, selector, (self, arguments) => {
						// Each argument reaches the method as an NSString of its script text,
						// unlike WebKit, which passes script numbers as NSNumber.
						method.Invoke (target, method.GetParameters ().Select ((p, i) => new NSString (arguments.At (i).ToString ())).ToArray ());
						return JsValue.Undefined;
					}));
			}
			engine.SetValue (key, scriptObject);
		}
	}
}
