/*
 * Checks one product, identified by its upgrade code, for an available update. The constructor
 * normalizes the code into braced form. Proceed then uses Windows Installer calls to find the
 * installed product, its version and its patch list, and sends all three to the update web
 * service, whose answer becomes Result. When the check cannot go on, a CUpdateCheckerException is
 * thrown, and its level tells the caller whether to log it as information or as an error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using C2Interop;
using C2Common;
using C2Common.LogFile;
using VellaNex.WebServiceUpdate;
using System.Net.NetworkInformation;
using System.Collections.Specialized;
using VellaNex.Properties;

namespace VellaNex
{
	class CUpdateChecker
	{
		private string m_strUpgradeCode;
		private CUpdateDesc m_result;
		private CUpdateCheckerParams m_params;

		private C2LogFileCSVManaged<CLogEntryDefault> m_logFile = null;

		public CUpdateChecker(string strUpgradeCode, CUpdateCheckerParams checkerParams, C2LogFileCSVManaged<CLogEntryDefault> logFile)
		{
			m_strUpgradeCode = strUpgradeCode;
			// Trim strips every leading and trailing brace, so "ABC", "{ABC}" and "{{ABC}}" all
			// become "{ABC}" after the next line.
			m_strUpgradeCode = m_strUpgradeCode.Trim(new char[]{'{', '}'});			// Wipe off the braces
			m_strUpgradeCode = '{' + m_strUpgradeCode + '}';

			m_params = checkerParams;
			m_logFile = logFile;
		}

		public CUpdateDesc Result
		{
			get
			{
				return m_result;
			}
		}

		public void Proceed(ServiceSoftwareUpdater service)
		{
			// Cleared first so Result stays null if any later step throws.
			m_result = null;

			// First, get the product code for the product installed
			System.Text.StringBuilder productCode = new System.Text.StringBuilder(1024);

			// Index 0 asks for the first product related to the upgrade code; an empty buffer
			// means none is installed.
			int iResult = CMsiInterop.MsiEnumRelatedProducts(m_strUpgradeCode, 0, 0, productCode);

			string strProductCode = productCode.ToString();
			if (string.IsNullOrEmpty(strProductCode))
			{
				throw new CUpdateCheckerException(CUpdateCheckerException.EnumLevel.Info, "The product is not installed.");
			}

			// Get the product version installed
			int len = 100;
			StringBuilder strVersion = new StringBuilder(len);
			iResult = CMsiInterop.MsiGetProductInfo(productCode.ToString(), "VersionString", strVersion, ref len);
			string strCurrentVersion = strVersion.ToString();
			if (string.IsNullOrEmpty(strCurrentVersion))
			{
				throw new CUpdateCheckerException(CUpdateCheckerException.EnumLevel.Error, "Failed to get the version number for the product.");
			}

			m_logFile.Log(new CLogEntryDefault().InfoMessageV("The product is currently installed in version: {0}", strCurrentVersion), null);

			// Iterate all patch upgrade codes of the product
			StringCollection setUpgradeCodes = new StringCollection();
			iResult = 0;
			int index = 0;

			// Runs by increasing index until the call returns non-zero, collecting each non-empty
			// string from the third argument, including one from the final call.
			do
			{
				int lenUpgradeCode = 100;
				StringBuilder bufUpgradeCode = new StringBuilder(100);
				StringBuilder bufProductCodeFail = new StringBuilder(100);

				iResult = CMsiInterop.MsiEnumPatches(productCode.ToString(), index++, bufUpgradeCode, bufProductCodeFail, ref lenUpgradeCode);

				string strUC = bufUpgradeCode.ToString();
				if (!string.IsNullOrEmpty(strUC))
				{
					setUpgradeCodes.Add(strUC);
				}
			}
			while (iResult == 0);

			string[] arrUpgradeCodes = new string[setUpgradeCodes.Count];
			setUpgradeCodes.CopyTo(arrUpgradeCodes, 0);

			// Ask the patch server
			m_result = service.FindUpdates(m_strUpgradeCode, strCurrentVersion, arrUpgradeCodes);
		}
	}

	class CUpdateCheckerException : System.Exception
	{
		public CUpdateCheckerException(EnumLevel level, string strMessage)
			: base(strMessage)
		{
			Level = level;
		}

		public enum EnumLevel
		{
			Info,
			Error
		}

		public EnumLevel Level { get; set; }
	}
}
