/*
 * Tests the licensing layer: the native calls are expected to refuse every licence, and
 * LicenseInfo's rules for retail, expiry and demo days are checked with small hand-built values.
 */
using System;
using C2ExchangeMigration.Native.Interop;
using C2ExchangeMigration.Native.Interop.Licensing;
using Xunit;

namespace Tests
{
	public class LicensingTests
	{
		[Fact]
		public void NativeLibraryRefusesEveryLicence()
		{
			CLicensing.ReportApplicationUsage();
			Exception query = Assert.Throws<Exception>(() => CLicensing.QueryLicenseInfo("a.xml"));
			Assert.Equal("No licence is installed (settings file 'a.xml').", query.Message);
			Exception validate = Assert.Throws<Exception>(() => CLicensing.ValidateLicenseInfo(""));
			Assert.Contains("no licence is installed", validate.Message);
			Assert.False(CLicensing.VerifyLicensedUser("user"));
			Assert.False(CLicensing.DisplayLicensingWindow("help.html"));
		}

		[Fact]
		public void LicenseInfoRules()
		{
			LicenseInfo empty = LicenseInfo.CreateEmpty();
			Assert.False(empty.IsRetail());
			// A key counts only with a nonzero length, so the same key with LicenseKeyLength 0 is
			// not retail.
			Assert.False(new LicenseInfo { LicenseKey = "KEY", LicenseKeyLength = 0 }.IsRetail());

			LicenseInfo retail = new LicenseInfo { LicenseKey = "KEY", LicenseKeyLength = 3, DemoRelativePeriod = 5 };
			Assert.True(retail.IsRetail());
			Assert.False(retail.IsExpired());
			Assert.Equal(0, retail.DemoDaysLeft());

			// Period 1 is expired with 0 days left and -5 leaves 5 days, while the retail licence
			// above, with 5, is neither expired nor given days.
			LicenseInfo expired = new LicenseInfo { DemoRelativePeriod = 1 };
			Assert.True(expired.IsExpired());
			Assert.Equal(0, expired.DemoDaysLeft());

			LicenseInfo demo = new LicenseInfo { DemoRelativePeriod = -5 };
			Assert.False(demo.IsExpired());
			Assert.Equal(5, demo.DemoDaysLeft());
		}
	}
}
