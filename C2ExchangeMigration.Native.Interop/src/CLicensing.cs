/*
 * Wraps five functions of a native library that handle license queries, license validation,
 * per-user checks, usage reporting and a licensing window. Each public wrapper builds a
 * 512-character error buffer, passes it by reference with the call, and throws an exception
 * carrying the message if the length comes back above zero. Usage reporting is the exception to
 * that pattern: it swallows every failure and never reads the error buffer.
 */
using System;
using System.Runtime.InteropServices;

using C2ExchangeMigration.Native.Interop.Licensing;

namespace C2ExchangeMigration.Native.Interop
{
    public static class CLicensing
    {
        /// <summary>
        /// CharSet.Unicode marshals every string argument to the native side as a UTF-16 wide
        /// string.
        /// </summary>
        [DllImport("C2ExchangeMigration.Native.x86.dll", CharSet = CharSet.Unicode)]
        private static extern void ReportApplicationUsage(ref C2Common.ErrorInfo.ErrorInfo result);

        [DllImport("C2ExchangeMigration.Native.x86.dll", CharSet = CharSet.Unicode)]
        private static extern void QueryLicenseInfo(string strSettingsFilePath, ref LicenseInfo info, ref C2Common.ErrorInfo.ErrorInfo result);

        [DllImport("C2ExchangeMigration.Native.x86.dll", CharSet = CharSet.Unicode)]
        private static extern void ValidateLicenseInfo(string strSettingsFilePath, ref LicenseInfo info, ref C2Common.ErrorInfo.ErrorInfo result);

        [DllImport("C2ExchangeMigration.Native.x86.dll", CharSet = CharSet.Unicode)]
        private static extern bool VerifyLicensedUser(string strUserID, ref C2Common.ErrorInfo.ErrorInfo result);

        [DllImport("C2ExchangeMigration.Native.x86.dll", CharSet = CharSet.Unicode)]
        private static extern bool DisplayLicensingWindow(string strHelpLink, ref C2Common.ErrorInfo.ErrorInfo result);

        /// <summary>
        /// Fire-and-forget: any exception from loading or calling the native library is caught, so
        /// callers get no signal of failure.
        /// </summary>
        public static void ReportApplicationUsage()
        {
            try
            {
                // The length and string together give the native side a 512-character buffer it
                // can write an error message into.
                var errorInfo = new C2Common.ErrorInfo.ErrorInfo
                {
                    m_nErrorInfoMessageLength = 512u,
                    m_strErrorInfoMessage = new string('\0', 512)
                };

                ReportApplicationUsage(ref errorInfo);
            }
            catch
            {
                //	Intentionally omitted
            }
        }

        /// <summary>
        /// Creating the struct with CreateEmpty first gives the native side a preset 26-character
        /// key buffer to fill.
        /// </summary>
        public static LicenseInfo QueryLicenseInfo(string strSettingsFilePath)
        {
            var errorInfo = new C2Common.ErrorInfo.ErrorInfo
            {
                m_nErrorInfoMessageLength = 512u,
                m_strErrorInfoMessage = new string(' ', 512)
            };

            var info = LicenseInfo.CreateEmpty();
            QueryLicenseInfo(strSettingsFilePath, ref info, ref errorInfo);

            // The length starts at 512, so this throws unless the native call lowers it to zero; a
            // call that leaves the field untouched counts as a failure.
            if (errorInfo.m_nErrorInfoMessageLength > 0)
                throw new Exception(errorInfo.m_strErrorInfoMessage);

            return info;
        }

        /// <summary>
        /// Follows the same flow as QueryLicenseInfo, but info is filled by the native validation
        /// function instead.
        /// </summary>
        public static LicenseInfo ValidateLicenseInfo(string strSettingsFilePath)
        {
            var errorInfo = new C2Common.ErrorInfo.ErrorInfo
            {
                m_nErrorInfoMessageLength = 512u,
                m_strErrorInfoMessage = new string(' ', 512)
            };

            var info = LicenseInfo.CreateEmpty();
            ValidateLicenseInfo(strSettingsFilePath, ref info, ref errorInfo);

            if (errorInfo.m_nErrorInfoMessageLength > 0)
                throw new Exception(errorInfo.m_strErrorInfoMessage);

            return info;
        }

        public static bool VerifyLicensedUser(string strUserID)
        {
            var errorInfo = new C2Common.ErrorInfo.ErrorInfo
            {
                m_nErrorInfoMessageLength = 512u,
                m_strErrorInfoMessage = new string(' ', 512)
            };

            // The native verdict is only returned when no error length comes back; otherwise it is
            // dropped in favour of the exception.
            var result = VerifyLicensedUser(strUserID, ref errorInfo);

            if (errorInfo.m_nErrorInfoMessageLength > 0)
                throw new Exception(errorInfo.m_strErrorInfoMessage);

            return result;
        }

        public static bool DisplayLicensingWindow(string strHelpUrl)
        {
            var errorInfo = new C2Common.ErrorInfo.ErrorInfo
            {
                m_nErrorInfoMessageLength = 512u,
                m_strErrorInfoMessage = new string(' ', 512)
            };

            // This struct is never passed to the native call below.
            var hr = LicenseInfo.CreateEmpty();

            var result = DisplayLicensingWindow(strHelpUrl, ref errorInfo);

            if (errorInfo.m_nErrorInfoMessageLength > 0)
                throw new Exception(errorInfo.m_strErrorInfoMessage);

            return result;
        }
    }
}
