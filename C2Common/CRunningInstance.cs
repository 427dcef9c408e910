using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using C2Interop;

namespace C2Common
{
	/// <summary>
	/// Finds another running copy of a program and raises its window.
	/// </summary>
	public static class CRunningInstance
	{
		/// <summary>
		/// Linux (Mono): processes are read from /proc.
		/// </summary>
		private static readonly bool m_bProcFileSystem = File.Exists("/proc/self/cmdline");

		/// <summary>
		/// The other running process of the program whose entry assembly is given, or null.
		/// </summary>
		public static Process GetRunningInstance(Assembly assembly)
		{
			Process current = Process.GetCurrentProcess();
			string strLocation = Path.GetFullPath(assembly.Location);

			// Only processes of the same runtime count; under Mono that is the runtime's file, not the program.
			foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(current.MainModule.FileName)))
			{
				if (process.Id != current.Id && IsRunning(process, strLocation))
				{
					return process;
				}
			}
			return null;
		}

		/// <summary>
		/// Restores and raises the main window of the given process.
		/// </summary>
		public static void BringInstanceToFront(Process process)
		{
			IntPtr hWnd = process.MainWindowHandle;
			CUser32.ShowWindowAsync(hWnd, CUser32.SW_RESTORE);
			CUser32.SetForegroundWindow(hWnd);
		}

		/// <summary>
		/// Where /proc exists (Linux, Mono), the program's file name is looked for among the
		/// process's arguments; elsewhere the process's main module must be the program.
		/// </summary>
		private static bool IsRunning(Process process, string strLocation)
		{
			if (!m_bProcFileSystem)
			{
				return string.Equals(process.MainModule.FileName, strLocation, StringComparison.OrdinalIgnoreCase);
			}

			try
			{
				string[] arrArgs = File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0');
				return Array.Exists(arrArgs, strArg => Path.GetFileName(strArg) == Path.GetFileName(strLocation));
			}
			catch (IOException)
			{
				return false;			// The process has ended meanwhile
			}
		}
	}
}
