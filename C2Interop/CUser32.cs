/*
 * Imports the user32.dll calls that restore a window and bring it to the foreground; both return
 * their Win32 BOOL marshalled as bool.
 */
using System;
using System.Runtime.InteropServices;

namespace C2Interop
{
	/// <summary>
	/// Imports of user32.dll.
	/// </summary>
	public static class CUser32
	{
		public const int SW_RESTORE = 9;

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
	}
}
