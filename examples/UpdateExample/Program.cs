using System;
using VellaNex;

namespace UpdateExample
{
	/// <summary>
	/// Does the host program's part of the auto-update: starts the update checker against the
	/// service at the URL given as the first argument, and stops it when the user presses Enter.
	/// </summary>
	internal static class Program
	{
		private const string m_strProductName = "CalneLia Exchange Migration";

		[STAThread]
		private static void Main(string[] args)
		{
			C2LogFileImpl.Instance.FilePath = args.Length > 1 ? args[1] : "update-log.csv";
			CUpdateCheckerParams checkerParams = new CUpdateCheckerParams
			{
				UpdateServiceURL = args[0],
				CheckUpdatesNow = true,
			};

			CDlgUpdateDownloader wndDownloader = null;
			IMsiPackageInstaller installer = new CMsiPackageInstallerSyncImpl();
			CThreadUpdateChecker checker = new CThreadUpdateChecker(C2LogFileImpl.Instance, checkerParams);
			checker.OnNewUpdateAvailable += desc =>
				CNewUpdateNotificationHandler.OnNewUpdateAvailable(m_strProductName, desc, installer, ref wndDownloader, C2LogFileImpl.Instance);
			checker.Start();

			Console.WriteLine("Checking for updates; log: {0}. Press Enter to stop.", C2LogFileImpl.Instance.FilePath);
			Console.ReadLine();
			checker.Stop();
		}
	}
}
