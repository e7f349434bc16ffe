// Stand-in for the global-shortcut library: hotkey monitors that the console's `key` command fires.

namespace Shortcut
{
	public enum Keycode { I }

	[Flags]
	public enum EventModifier { Shift = 1, Command = 2 }

	public record MASShortcut (Keycode Keycode, EventModifier Modifiers)
	{
		static readonly List<(MASShortcut Shortcut, Action Handler)> monitors = [];

		public static void AddGlobalHotkeyMonitor (MASShortcut shortcut, Action handler) => monitors.Add ((shortcut, handler));

		internal static void Press (string keys) => monitors.Where (m => m.Shortcut.Modifiers.ToString ().Replace (", ", "+") + "+" + m.Shortcut.Keycode == keys).ToList ().ForEach (m => m.Handler ());
	}
}
