using System;
using C2ExchangeMigration.Native.Interop;

namespace LicensingExample
{
	/// <summary>
	/// Does the host program's part: reports usage, then queries, validates and verifies the licence
	/// kept for the settings file given as the first argument, printing each outcome.
	/// </summary>
	internal static class Program
	{
		private static void Main(string[] args)
		{
			string strSettingsFilePath = args.Length > 0 ? args[0] : "";

			CLicensing.ReportApplicationUsage();
			Console.WriteLine("ReportApplicationUsage: done");
			Try("QueryLicenseInfo", () => Describe(CLicensing.QueryLicenseInfo(strSettingsFilePath)));
			Try("ValidateLicenseInfo", () => Describe(CLicensing.ValidateLicenseInfo(strSettingsFilePath)));
			Try("VerifyLicensedUser", () => CLicensing.VerifyLicensedUser(Environment.UserName).ToString());
			Try("DisplayLicensingWindow", () => CLicensing.DisplayLicensingWindow("help.html").ToString());
		}

		private static string Describe(C2ExchangeMigration.Native.Interop.Licensing.LicenseInfo info)
		{
			return string.Format("retail {0}, expired {1}, demo days left {2}", info.IsRetail(), info.IsExpired(), info.DemoDaysLeft());
		}

		private static void Try(string strCall, Func<string> call)
		{
			try
			{
				Console.WriteLine("{0}: {1}", strCall, call());
			}
			catch (Exception e)
			{
				Console.WriteLine("{0}: refused: {1}", strCall, e.Message);
			}
		}
	}
}
