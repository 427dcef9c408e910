using System;
using System.Linq;
using System.Windows.Forms;
using C2Common;
using C2Common.LogFile;
using System.Net.NetworkInformation;
using System.Threading;
using VellaNex.WebServiceUpdate;
using C2Interop;
using Microsoft.Win32;
using VellaNex.Properties;

namespace VellaNex
{
	/// <summary>
	/// Background worker that wakes every 60 seconds and, once the schedule allows, asks the update
	/// service about installed products and hands any recommended update to OnNewUpdateAvailable.
	/// </summary>
	public class CThreadUpdateChecker : C2WorkerThreadBase
	{
		private const int m_iThreadSleepTime = 60000;			// 60 seconds
		private System.TimeSpan m_timeSpanStandardCheckInterval = new System.TimeSpan(1,0,0,0);

		/// <summary>
		/// Must return a non-null response; a null response aborts the whole pass, which is retried
		/// at the next scheduled check.
		/// </summary>
		public event C2Common.Function<CUpdateDescriptor, CNewUpdateNotificationResponse> OnNewUpdateAvailable;

		private C2LogFileCSVManaged<CLogEntryDefault> m_logFile = null;
		private CUpdateChecker m_checker;
		private CUpdateCheckerParams m_checkerParams;
		private CUpdatesSettings m_updatesSettings;

		private ServiceSoftwareUpdater m_updateService;

		public CThreadUpdateChecker(C2LogFileCSVManaged<CLogEntryDefault> logFile, CUpdateCheckerParams checkerParams) 
			: base(m_iThreadSleepTime) 
		{
			m_logFile = logFile;
			m_checkerParams = checkerParams;
		}

		public void Start()
		{
			// Redirect to the basic Start() function, which allows to specify apartment state
			base.Start(System.Threading.ApartmentState.STA);
		}
		/// <summary>
		/// Both overloads ignore their arguments and always start the thread in STA, presumably so
		/// the notification callback can show Windows Forms UI.
		/// </summary>
		public new void Start(System.Threading.ApartmentState apartment = System.Threading.ApartmentState.Unknown) { Start(); }			// Hide the inherited function
		public new void Start(int iWaitMiliseconds, System.Threading.ApartmentState apartment = System.Threading.ApartmentState.Unknown) { Start(); }			// Hide the inherited function

		/// <summary>
		/// Signals the loop to stop, waits up to 4 seconds for the thread to finish, and only then
		/// aborts the web service request that may still be pending.
		/// </summary>
		public new void Stop()
		{
			base.Stop();

			// First try to gently stop the web service call. Then force it.
			if(!this.WaitForKilledEvent(4000) && m_updateService != null)
			{
				try
				{
					// Abort can throw when no request is in progress, so any exception here is
					// ignored.
					m_updateService.Abort();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Any failure here leaves m_updateService null, and the first loop pass then ends the
		/// thread by returning false.
		/// </summary>
		protected override void OnThreadStart()
		{
			try
			{
				base.OnThreadStart();

				m_logFile.Log(new CLogEntryDefault().InfoMessage("Updater thread started. Loading settings."), null);

				// Load settings
				try
				{
					m_updatesSettings = CUpdatesSettings.Load();
				}
				catch (Exception e)
				{
					m_logFile.Log(new CLogEntryDefault().ErrorMessageV("Failed to load program settings. {0}. Starting with default settings", e.Message), null);
					m_updatesSettings = new CUpdatesSettings();				// Proceed with a default settings object
				}

				m_checkerParams.Log(m_logFile);
				m_logFile.Log(new CLogEntryDefault().InfoMessageV("Next update check time is {0}.", m_updatesSettings.NextUpdateCheckTime.ToString("g")), null);

				// We should force update check NOW?
				if (m_checkerParams.CheckUpdatesNow)
				{
					m_logFile.Log(new CLogEntryDefault().InfoMessage("Resettig next update check time because CheckUpdatesNow flag is set."), null);
					// Setting the check time to now makes the first eligible loop pass check at
					// once, but FirstCheckInterval still delays it.
					m_updatesSettings.NextUpdateCheckTime = DateTime.Now;
				}

				// A zero UpdateCheckInterval means the interval comes from the server on each
				// check; one day is used until then.
				m_timeSpanStandardCheckInterval = m_checkerParams.UpdateCheckInterval;
				if (m_timeSpanStandardCheckInterval != System.TimeSpan.Zero)			// A custom value?
				{
					m_logFile.Log(new CLogEntryDefault().InfoMessageV("Standard check interval is overwritten to {0} minutes.", m_timeSpanStandardCheckInterval.TotalMinutes.ToString()), null);
				}
				else
				{
					// Use default interval - This will be overwritten after getting params from the server.
					m_timeSpanStandardCheckInterval = new System.TimeSpan(1,0,0,0);
				}

				// Get the proxy to the web service
				m_updateService = new ServiceSoftwareUpdater();
				m_updateService.Url = m_checkerParams.UpdateServiceURL;
			}
			catch (Exception e)
			{
				m_logFile.Log(new CLogEntryDefault().ErrorMessageV("Error at updater thread startup. {0}", e.Message), null);
			}
		}

		protected override void OnThreadExit()
		{
			if(m_updateService != null)
				m_updateService.Dispose();

			m_logFile.Log(new CLogEntryDefault().InfoMessage("Updater thread exitting."), null);

			base.OnThreadExit();
		}

		/// <summary>
		/// Returns false only when the service proxy is missing; every other path returns true so
		/// the loop keeps running.
		/// </summary>
		protected override bool OnThreadLoop()
		{
			if (m_updateService == null)
			{
				m_logFile.Log(new CLogEntryDefault().ErrorMessage("Update web servive is not initialized. Exitting."), null);
				return false;
			}

			string[] arrUpgradeCodes = null;
			bool bHandlingReminder = false;

			try
			{
				// First let's see if hasn't been too soon after this program was started for the first time to start checking for updates...
				if ((m_updatesSettings.FirstRunTime + m_checkerParams.FirstCheckInterval) > DateTime.Now)
					return true;

				// Then let's see if we should check for updates right now.
				DateTime reminderDate = DateTime.MaxValue;
				string reminderUpgradeCode = "";
				// A due reminder takes precedence over the standard schedule, and in that case
				// only that one product is checked.
				if (m_updatesSettings.GetNextReminderTime(ref reminderDate, ref reminderUpgradeCode)  &&  reminderDate < DateTime.Now)
				{
					// We have a reminder for a specific product to proceed right now.
					// We won't check for new updates at all.
					bHandlingReminder = true;

					arrUpgradeCodes = new string[1];
					arrUpgradeCodes[0] = reminderUpgradeCode;

					m_logFile.Log(new CLogEntryDefault().InfoMessageV("Processing reminder for {0}.", reminderUpgradeCode), null);
				}
				else
				{
					// No update reminders, so just checking if the left interval (for all updates) since last check has elapsed
					if (m_updatesSettings.NextUpdateCheckTime > DateTime.Now)
						return true;

					m_logFile.Log(new CLogEntryDefault().InfoMessage("Checking for updates."), null);
				}

				// Set the time for the next check
				m_updatesSettings.NextUpdateCheckTime = DateTime.Now + m_timeSpanStandardCheckInterval;

				// Get check parameters from the server, if needed.
				if (m_checkerParams.UpdateCheckInterval == TimeSpan.Zero)
				{
					m_logFile.Log(new CLogEntryDefault().InfoMessage("Getting connection interval."), null);

					// Called on every check while no custom interval is set, so the server can
					// change the interval.
					CServiceParams parms = m_updateService.GetServiceParams();
					// Interpreted as minutes, so a value of 1440 gives one day; a value of zero
					// makes every loop pass check again.
					m_timeSpanStandardCheckInterval = new TimeSpan(0, parms.m_iConnectionIntervalInMinutes, 0);
					m_logFile.Log(new CLogEntryDefault().InfoMessageV("Connection interval is {0} minutes.", m_timeSpanStandardCheckInterval.TotalMinutes.ToString()), null);
				}

				// Update the moment for the next standard check time, based on just received parms
				m_updatesSettings.NextUpdateCheckTime = System.DateTime.Now + m_timeSpanStandardCheckInterval;

				if (!bHandlingReminder)
				{
					// It is full update. Iterate all installed products and proceed
					m_logFile.Log(new CLogEntryDefault().InfoMessage("Getting the list of upgrade codes of all products."), null);
					// A null array here would throw, and the outer handler logs it; the settings
					// are still stored.
					arrUpgradeCodes = m_updateService.GetAllUpgradeCodes();
					m_logFile.Log(new CLogEntryDefault().InfoMessageV("Received {0} upgrade codes.", arrUpgradeCodes.Length.ToString()), null);
				}

				// Check updates for all the products

				foreach (string strUpgradeCode in arrUpgradeCodes)
				{
					try
					{
						m_logFile.Log(new CLogEntryDefault().InfoMessageV("Checking updates for upgrade code: {0}", strUpgradeCode), null);

						// Get the settings for the product
						CProductUpdateSettings settingsProduct = m_updatesSettings.GetProductSettings(strUpgradeCode);

						// Is there any remind time set that is in the future? If so, skip this product update
						if (settingsProduct.IsReminderSet())
						{
							if (DateTime.Now < settingsProduct.ReminderTime)
							{
								m_logFile.Log(new CLogEntryDefault().InfoMessageV("Skipping update because it was previously postponed until {0}", settingsProduct.ReminderTime.ToString("g")), null);
								continue;			// Process next product
							}

							// The reminder moment is already reached. So reset it to allow checking updates for this product.
							settingsProduct.ClearReminder();
						}

						// Get the checker that will proceed checking
						m_checker = new CUpdateChecker(strUpgradeCode, this.m_checkerParams, m_logFile);
						m_checker.Proceed(m_updateService);

						// Check if there was any update found
						CUpdateDesc updateDesc = m_checker.Result;
						// When nobody subscribes to OnNewUpdateAvailable, found updates are logged
						// as "No updates found." and ignored.
						if (updateDesc != null && updateDesc.IsUpdateRecommended &&  OnNewUpdateAvailable != null)
						{
							m_logFile.Log(new CLogEntryDefault().InfoMessageV("Update found, target version: {0}, update id: {1}, download url: {2}", updateDesc.TargetVersion, updateDesc.UpdateID, updateDesc.UpdateUrl), null);

							// Check if this update was not skipped by the user before
							if (settingsProduct.IsUpdateSkipped(updateDesc.UpdateID))
							{
								m_logFile.Log(new CLogEntryDefault().InfoMessage("This update was already skipped by the user."), null);
								continue;				// Go to the next product
							}

							// Check if it is paid. If so, check if we should bypass a notification about it because
							// the user just installed a free update recently
							if (updateDesc.IsPaid
								&& ((settingsProduct.LastFreeUpdateInstalledTime + m_checkerParams.PaidAfterFreeUpdateInterval) > System.DateTime.Now))
							{
								m_logFile.Log(new CLogEntryDefault().InfoMessageV("Bypassing the update, because it is paid, and the user installed a free update recently (at {0}).", settingsProduct.LastFreeUpdateInstalledTime.ToString("g")), null);
								continue;				// Go to the next product
							}

							// We have new update available. Set new date in the settings, so we won't check for updates too soon.
							m_updatesSettings.NextUpdateCheckTime = System.DateTime.Now + new TimeSpan(Math.Max(m_checkerParams.UpdateCheckAfterUpdateFoundInterval.Ticks, m_timeSpanStandardCheckInterval.Ticks));

							// Display a notification about a new update available
							CNewUpdateNotificationResponse response = OnNewUpdateAvailable(new CUpdateDescriptor(updateDesc));

							// If for any reason it was not handled, abort checking for updates. It will be retried later.
							if (null == response)
							{
								throw new CUpdateAbortException(CUpdateAbortException.EnumAbortSource.sourceNewUpdateNotificationWindow);
							}

							switch (response.Action)
							{
							case CNewUpdateNotificationResponse.EnumActionTakenByClient.actionInstallUpdates:
								if (!updateDesc.IsPaid)
									settingsProduct.LastFreeUpdateInstalledTime = System.DateTime.Now;				// since now we can download the paid one as soon as possible

								m_logFile.Log(new CLogEntryDefault().InfoMessage("Update will be installed."), null);
								break;
							case CNewUpdateNotificationResponse.EnumActionTakenByClient.actionRemindMeLater:
								// The next general check is the smaller of the user's remind delay
								// and the after-update delay; for example, a remind delay of 2
								// days and an after-update delay of 7 days give 2 days.
								// ReminderTime covers this product on its own.
								m_updatesSettings.NextUpdateCheckTime = System.DateTime.Now + new TimeSpan(Math.Min(response.SpanRemindMeAfter.Ticks, Math.Max(m_checkerParams.UpdateCheckAfterUpdateFoundInterval.Ticks, m_timeSpanStandardCheckInterval.Ticks)));
								settingsProduct.ReminderTime = DateTime.Now + response.SpanRemindMeAfter;
								m_logFile.Log(new CLogEntryDefault().InfoMessage("Update postponed by the user."), null);
								break;
							case CNewUpdateNotificationResponse.EnumActionTakenByClient.actionSkipThisUpdate:
								settingsProduct.SkipUpdate(updateDesc.UpdateID);
								m_logFile.Log(new CLogEntryDefault().InfoMessage("Update skipped by the user."), null);
								break;
							case CNewUpdateNotificationResponse.EnumActionTakenByClient.actionBuyUpdate:
								m_logFile.Log(new CLogEntryDefault().InfoMessage("User visited the Buy webpage."), null);
								break;
							}

							// Make sure the settings get stored - inside try.. catch in the outermost catch(CUpdateAbortException) handler
							m_updatesSettings.Store();

							// We terminate the whole process. We will continue checking for updates in next interval
							return true;
						}
						else
						{
							m_logFile.Log(new CLogEntryDefault().InfoMessage("No updates found."), null);
						}
					}
					catch (CUpdateCheckerException e)
					{
						if (e.Level == CUpdateCheckerException.EnumLevel.Info)
							m_logFile.Log(new CLogEntryDefault().InfoMessage(e.Message), null);
						else
							m_logFile.Log(new CLogEntryDefault().ErrorMessage(e.Message), null);
					}
					catch (CUpdateAbortException e)
					{
						// Process the user abort Exception one level higher, to make sure
						// no other products get checked for new updates.
						throw e;
					}
					catch (Exception e)
					{
						m_logFile.Log(new CLogEntryDefault().ErrorMessage(e.Message), null);
					}
				}				// Foreach: product upgrade code
				
			}
			catch (CUpdateAbortException e)
			{
				// An aborted notification postpones the next check like a found update, so the
				// user is not asked again right away.
				m_updatesSettings.NextUpdateCheckTime = System.DateTime.Now + new TimeSpan(Math.Max(m_checkerParams.UpdateCheckAfterUpdateFoundInterval.Ticks, m_timeSpanStandardCheckInterval.Ticks));
				m_logFile.Log(new CLogEntryDefault().InfoMessageV("Update check aborted. {0}", e.Message), null);
			}
			catch (Exception e)
			{
				m_logFile.Log(new CLogEntryDefault().Exception(e), null);
			}


			// Store the new program settings
			m_updatesSettings.Store();

			// Restart immediately
			return true;
		}
	}

	/// <summary>
	/// Per-product settings stored as one file per upgrade code under CommonApplicationData.
	/// </summary>
	[Serializable]
	class CProductUpdateSettings
	{
		public CProductUpdateSettings()
		{
		}

		System.DateTime m_timeLastCheckPerfomed = new DateTime(2000, 1, 1);
		public System.DateTime TimeLastCheckPerfomed
		{
			get { return m_timeLastCheckPerfomed; }
			set { m_timeLastCheckPerfomed = value; }
		}

		System.TimeSpan m_timeSpanNextUpdate = new System.TimeSpan();
		public System.TimeSpan TimeSpanNextUpdate
		{
			get { return m_timeSpanNextUpdate; }
		}
		public void SetStandardTimeSpanNextUpdate(System.TimeSpan interval)
		{
			m_timeSpanNextUpdate = interval;
		}

		System.Collections.Specialized.StringCollection m_setSkippedUpdates = new System.Collections.Specialized.StringCollection();
		public System.Collections.Specialized.StringCollection SkippedUpdates
		{
			get { return m_setSkippedUpdates; }
		}

		System.DateTime m_timeReminder = System.DateTime.MinValue;
		public System.DateTime ReminderTime
		{
			get { return m_timeReminder; }
			set { m_timeReminder = value; }
		}
		public bool IsReminderSet()
		{
			return m_timeReminder != System.DateTime.MinValue;
		}
		public void ClearReminder()
		{
			m_timeReminder = System.DateTime.MinValue;
		}

		System.DateTime m_timeLastFreeUpdateInstalled = new DateTime(2000, 1, 1);
		public System.DateTime LastFreeUpdateInstalledTime
		{
			get { return m_timeLastFreeUpdateInstalled; }
			set { m_timeLastFreeUpdateInstalled = value; }
		}

		public bool IsUpdateSkipped(string strUpdateID)
		{
			return m_setSkippedUpdates.Contains(strUpdateID);
		}
		public void SkipUpdate(string strUpdateID)
		{
			if (!m_setSkippedUpdates.Contains(strUpdateID))
				m_setSkippedUpdates.Add(strUpdateID);
		}

		/**
		 * @brief Load the thread update checker settings for given upgrade code.
		 * @param strUpgradeCode Upgrade code of the application/product, without the enclosing braces.
		 * @return Loaded settings, or a new default structure if no file exists.
		 **/
		public static CProductUpdateSettings Load(string strUpgradeCode)
		{
			CProductUpdateSettings settings = new CProductUpdateSettings();
			System.String strConfPath = CProductUpdateSettings.GetConfFilePath(strUpgradeCode);

			// If the file does not exist, return a new default object to the caller
			if(!System.IO.File.Exists(strConfPath))
			{
				return settings;
			}

			// Try to load the data out from the file...
			using(System.IO.FileStream fs = new System.IO.FileStream( strConfPath, System.IO.FileMode.Open, System.IO.FileAccess.Read ) )
			{
				// An empty file gives default settings instead of a deserialization error. A file
				// holding another type makes ReadObject's result null, and that null is returned.
				if(fs.Length > 0)
				{
					System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(CProductUpdateSettings));
					settings = serializer.ReadObject( fs ) as CProductUpdateSettings;
				}
			}

			return settings;
		}

		/**
		 * @brief Store the settings
		 **/
		public static void Store(CProductUpdateSettings settings, string strUpgradeCode)
		{
			System.String strConfPath = CProductUpdateSettings.GetConfFilePath(strUpgradeCode);

			// FileMode.Create truncates any existing file, so a failed write can leave it empty;
			// Load then treats it as defaults.
			using(System.IO.FileStream fs = new System.IO.FileStream(strConfPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
			{
				System.Runtime.Serialization.XmlObjectSerializer formatter = new System.Runtime.Serialization.DataContractSerializer(typeof(CProductUpdateSettings));
				formatter.WriteObject( fs, settings );
				fs.Flush();
				fs.Close();
			}
		}

		/**
		 * @brief Get path to the file with configuration data..
		 * @param strUpgradeCode Upgrade code of the application/product, without the enclosing braces.
		 */
		internal static string GetConfFilePath(string strUpgradeCode)
		{
			System.String specialFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
			System.String calneLiaFolder = System.IO.Path.Combine(specialFolder, "CalneLia\\CalneLia Autoupdate");

			if(!System.IO.Directory.Exists(calneLiaFolder))
			{
				try{
					System.IO.Directory.CreateDirectory(calneLiaFolder);
				}catch(Exception e){
					throw new Exception(string.Format("Failed to create directory '{0}'.", calneLiaFolder), e);
				}
			}

			// The upgrade code becomes the file name, so callers should pass it without braces, as
			// the parameter note says.
			System.String strConfFilePath = System.IO.Path.Combine(calneLiaFolder, strUpgradeCode + ".dat");

			return strConfFilePath;
		}
	}
}
