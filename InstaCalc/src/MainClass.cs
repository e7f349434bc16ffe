/*
 * Entry point that initializes the Cocoa bridge, then runs the application loop.
 */
using MonoMac.ObjCRuntime;
using MonoMac.Foundation;
using MonoMac.AppKit;

namespace InstaCalc
{
	class MainClass
	{
		static void Main (string[] args)
		{
			NSApplication.Init ();
			NSApplication.Main(args);
		}
	}
}
