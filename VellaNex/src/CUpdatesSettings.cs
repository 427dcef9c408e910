using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace VellaNex
{
	/// <summary>
	/// The global update times (next check, first run), stored beside the per-product settings; it
	/// hands out the per-product settings and stores them with its own.
	/// </summary>
	[Serializable]
	class CUpdatesSettings
	{
		private const string m_strSettingsName = "UpdatesSettings";

		System.DateTime m_timeNextUpdateCheck = new DateTime(2000, 1, 1);
		System.DateTime m_timeFirstRun = DateTime.Now;
		List<string> m_listUpgradeCodes = new List<string>();

		[NonSerialized]
		Dictionary<string, CProductUpdateSettings> m_mapProducts;

		public System.DateTime NextUpdateCheckTime
		{
			get { return m_timeNextUpdateCheck; }
			set { m_timeNextUpdateCheck = value; }
		}

		public System.DateTime FirstRunTime
		{
			get { return m_timeFirstRun; }
		}

		public static CUpdatesSettings Load()
		{
			string strConfPath = CProductUpdateSettings.GetConfFilePath(m_strSettingsName);
			if (!File.Exists(strConfPath))
			{
				return new CUpdatesSettings();
			}
			using (FileStream fs = new FileStream(strConfPath, FileMode.Open, FileAccess.Read))
			{
				return (CUpdatesSettings)new DataContractSerializer(typeof(CUpdatesSettings)).ReadObject(fs);
			}
		}

		/// <summary>
		/// Stores these settings and every product's settings handed out.
		/// </summary>
		public void Store()
		{
			using (FileStream fs = new FileStream(CProductUpdateSettings.GetConfFilePath(m_strSettingsName), FileMode.Create, FileAccess.ReadWrite))
			{
				new DataContractSerializer(typeof(CUpdatesSettings)).WriteObject(fs, this);
			}
			foreach (KeyValuePair<string, CProductUpdateSettings> pair in Products)
			{
				CProductUpdateSettings.Store(pair.Value, pair.Key);
			}
		}

		/// <summary>
		/// The settings of the product of the given upgrade code (with or without braces).
		/// </summary>
		public CProductUpdateSettings GetProductSettings(string strUpgradeCode)
		{
			string strCode = strUpgradeCode.Trim('{', '}');
			CProductUpdateSettings settings;
			if (!Products.TryGetValue(strCode, out settings))
			{
				settings = CProductUpdateSettings.Load(strCode);
				Products[strCode] = settings;
				if (!m_listUpgradeCodes.Contains(strCode))
					m_listUpgradeCodes.Add(strCode);
			}
			return settings;
		}

		/// <summary>
		/// The earliest reminder of all products; false when none is set.
		/// </summary>
		public bool GetNextReminderTime(ref DateTime reminderDate, ref string reminderUpgradeCode)
		{
			bool bFound = false;
			foreach (string strCode in m_listUpgradeCodes.ToArray())
			{
				CProductUpdateSettings settings = GetProductSettings(strCode);
				if (settings.IsReminderSet() && (!bFound || settings.ReminderTime < reminderDate))
				{
					reminderDate = settings.ReminderTime;
					reminderUpgradeCode = strCode;
					bFound = true;
				}
			}
			return bFound;
		}

		private Dictionary<string, CProductUpdateSettings> Products
		{
			get { return m_mapProducts ?? (m_mapProducts = new Dictionary<string, CProductUpdateSettings>()); }
		}
	}
}
