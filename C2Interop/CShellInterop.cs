/*
 * Imports ShellExecute from shell32.dll, with SW_SHOW as the only show command declared.
 */
using System;
using System.Runtime.InteropServices;

namespace C2Interop
{
	/// <summary>
	/// Imports of the Windows shell (shell32.dll).
	/// </summary>
	public static class CShellInterop
	{
		public enum ShowCommands
		{
			SW_SHOW = 5,
		}

		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);
	}
}
