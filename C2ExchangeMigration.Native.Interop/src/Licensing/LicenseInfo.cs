/*
 * Holds license data written by native calls and derives retail status, expiry and remaining demo
 * days from it.
 */
namespace C2ExchangeMigration.Native.Interop.Licensing
{
    /// <summary>
    /// Field order and types set the layout the native side reads and writes, so reordering them
    /// changes what it sees.
    /// </summary>
    public struct LicenseInfo
    {
        public string LicenseKey;
        public int LicenseKeyLength;
        public uint SeatsCount;
        public int DemoRelativePeriod;

        public bool IsRetail()
        {
            if (string.IsNullOrWhiteSpace(LicenseKey)) return false;
            if (0 >= LicenseKeyLength) return false;

            return true;
        }
        public bool IsExpired()
        {   //  Generally, retail do Never expires; otherwise it is demo version
            if (IsRetail()) return false;
            // A positive period counts as expired, while zero or a negative period is still inside
            // the demo.
            return DemoRelativePeriod > 0;
        }
        public long DemoDaysLeft()
        {   //  Demo days left
            //  If retail, number of demo days left is 0
            if (IsRetail()) return 0;
            if (DemoRelativePeriod > 0) return 0;
            // For example, a period of -14 gives 14 days left, and a period of 0 gives 0 days left
            // without counting as expired.
            return -DemoRelativePeriod;
        }
        public static LicenseInfo CreateEmpty()
        {
            // A key made only of spaces keeps IsRetail false until the native side writes a real
            // key.
            const int LicenseKeySize = 26;
            return new LicenseInfo
            {
                LicenseKey = new string(' ', LicenseKeySize),
                LicenseKeyLength = LicenseKeySize,
                SeatsCount = 0,
                DemoRelativePeriod = 0
            };
        }
    }
}
