/*
 * Tests the update checker thread, the settings store, the notification handler and the downloader
 * dialog against the server process that UpdateServer starts. xUnit builds a new class instance
 * per test, so each test gets its own server, products file, log and empty settings folder. Check
 * runs one checker pass and waits for it by watching the log. Notify and the downloader tests
 * answer dialogs from UpdateServer.Drive's timer, whose lambdas decide each open form's answer on
 * each tick. Results are read back from the log text, the stored settings and the products file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VellaNex;
using VellaNex.WebServiceUpdate;
using Xunit;
using Action = VellaNex.CNewUpdateNotificationResponse.EnumActionTakenByClient;

namespace Tests
{
	public class UpdateTests : IDisposable
	{
		/// <summary>
		/// Constructing it deletes the settings folder, so no reminders or skips carry over from an
		/// earlier test.
		/// </summary>
		private readonly UpdateServer m_server = new UpdateServer();

		public void Dispose()
		{
			m_server.Dispose();
		}

		private CUpdateCheckerParams Params()
		{
			// CheckUpdatesNow ignores the stored next check time, and a zero after-found interval
			// leaves the server's one-minute interval to set the next check.
			return new CUpdateCheckerParams { UpdateServiceURL = m_server.Url, CheckUpdatesNow = true, UpdateCheckAfterUpdateFoundInterval = TimeSpan.Zero };
		}

		/// <summary>
		/// Runs one pass of the checker thread with a subscriber giving the answer; returns what
		/// was offered.
		/// </summary>
		private List<CUpdateDescriptor> Check(CUpdateCheckerParams checkerParams, CNewUpdateNotificationResponse answer)
		{
			List<CUpdateDescriptor> listOffered = new List<CUpdateDescriptor>();
			CThreadUpdateChecker checker = new CThreadUpdateChecker(m_server.Log, checkerParams);
			// Every offer is recorded and gets the same answer.
			checker.OnNewUpdateAvailable += desc => { listOffered.Add(desc); return answer; };
			checker.Start();
			// Polls the log up to 200 times at 100 ms, about 20 s, until a check or reminder pass
			// has begun, then stops the thread; the exit line confirms that the thread ended.
			for (int i = 0; i < 200 && !m_server.LogText().Contains("Checking for updates.") && !m_server.LogText().Contains("Processing reminder"); i++)
				Thread.Sleep(100);
			checker.Stop();
			Assert.True(checker.WaitForKilledEvent(20000));
			Assert.Contains("Updater thread exitting.", m_server.LogText());
			return listOffered;
		}

		private static void AssertNear(DateTime expected, DateTime actual)
		{
			// A 20 s window absorbs the time between the check and the assertion.
			Assert.InRange(actual, expected.AddSeconds(-20), expected.AddSeconds(20));
		}

		[Fact]
		public void CheckOffersTheFreeUpdateAndStoresTheReminder()
		{
			// The TimeSpan answer postpones the update by 15 minutes; Single asserts that exactly
			// one product was offered.
			CUpdateDescriptor desc = Check(Params(), new CNewUpdateNotificationResponse(TimeSpan.FromMinutes(15))).Single();

			Assert.Equal("1.1.0", desc.TargetVersion);
			Assert.Equal(m_server.Url + "files/ExchangeMigration-1.1.0.msp", desc.URL);
			Assert.True(string.IsNullOrEmpty(desc.BuyUrl));
			Assert.Contains("Connection interval is 1 minutes.", m_server.LogText());
			Assert.Contains("Update postponed by the user.", m_server.LogText());

			// The next check comes after the server's interval, the product's after the reminder.
			CUpdatesSettings settings = CUpdatesSettings.Load();
			AssertNear(DateTime.Now.AddMinutes(1), settings.NextUpdateCheckTime);
			AssertNear(DateTime.Now.AddMinutes(15), settings.GetProductSettings(UpdateServer.ProductA).ReminderTime);
		}

		[Fact]
		public void DueReminderChecksOnlyItsProductAndSkipIsStored()
		{
			CUpdatesSettings settings = CUpdatesSettings.Load();
			settings.GetProductSettings(UpdateServer.ProductB).ReminderTime = DateTime.Now.AddMinutes(-1);
			settings.Store();

			CUpdateDescriptor desc = Check(Params(), new CNewUpdateNotificationResponse(Action.actionSkipThisUpdate)).Single();

			Assert.Equal("4.0.0", desc.TargetVersion);
			Assert.Equal(m_server.Url + "buy.html", desc.BuyUrl);
			Assert.Contains("Processing reminder for " + UpdateServer.ProductB.Trim('{', '}'), m_server.LogText());
			Assert.DoesNotContain(UpdateServer.ProductA, m_server.LogText());
			CProductUpdateSettings product = CUpdatesSettings.Load().GetProductSettings(UpdateServer.ProductB);
			Assert.False(product.IsReminderSet());
			// The skip is stored under the offered update's code, not the product's, and it clears
			// the reminder.
			Assert.True(product.IsUpdateSkipped("{C1D2E3F4-5A6B-4C7D-8E9F-202122232425}"));
		}

		[Fact]
		public void SkippedAndPaidAfterRecentFreeUpdatesAreNotOffered()
		{
			CUpdatesSettings settings = CUpdatesSettings.Load();
			settings.GetProductSettings(UpdateServer.ProductA).SkipUpdate(UpdateServer.PatchA);
			// One day ago falls inside the default 7-day PaidAfterFreeUpdateInterval, so
			// ProductB's paid 4.0.0 is bypassed.
			settings.GetProductSettings(UpdateServer.ProductB).LastFreeUpdateInstalledTime = DateTime.Now.AddDays(-1);
			settings.Store();

			Assert.Empty(Check(Params(), new CNewUpdateNotificationResponse(Action.actionInstallUpdates)));
			// The log is passed as the failure message so that a failing run shows it.
			Assert.True(m_server.LogText().Contains("This update was already skipped by the user."), m_server.LogText());
			Assert.Contains("Bypassing the update, because it is paid", m_server.LogText());
			Assert.Contains("The product is not installed.", m_server.LogText());
		}

		[Fact]
		public void SettingsFileRoundTrip()
		{
			DateTime timeReminder = DateTime.Now.AddHours(2);
			CUpdatesSettings settings = CUpdatesSettings.Load();
			settings.NextUpdateCheckTime = timeReminder;
			settings.GetProductSettings("{AAAA}").ReminderTime = timeReminder.AddHours(1);
			settings.GetProductSettings("BBBB").ReminderTime = timeReminder;
			settings.GetProductSettings("BBBB").SkipUpdate("U1");
			settings.GetProductSettings("BBBB").LastFreeUpdateInstalledTime = timeReminder;
			settings.Store();

			CUpdatesSettings loaded = CUpdatesSettings.Load();
			// The start value is not compared, because GetNextReminderTime takes the first
			// reminder it finds unconditionally.
			DateTime reminderDate = DateTime.MaxValue;
			string strCode = "";
			Assert.True(loaded.GetNextReminderTime(ref reminderDate, ref strCode));
			Assert.Equal("BBBB", strCode);
			Assert.Equal(timeReminder, reminderDate);
			Assert.Equal(timeReminder, loaded.NextUpdateCheckTime);
			// FirstRunTime set at the first Load must survive the round trip.
			Assert.Equal(settings.FirstRunTime, loaded.FirstRunTime);
			Assert.True(loaded.GetProductSettings("{BBBB}").IsUpdateSkipped("U1"));
			Assert.Equal(timeReminder, loaded.GetProductSettings("BBBB").LastFreeUpdateInstalledTime);
		}

		private CNewUpdateNotificationResponse Notify(string strBuyUrl, Func<CDlgUpdateNotification, bool> act, string strAnswer = "Yes")
		{
			// With an empty buy URL the dialog renders the description as "<p>Version 1.1.0</p>":
			// {0} becomes the version and {1} is empty.
			CUpdateDescriptor desc = new CUpdateDescriptor(new CUpdateDesc { TargetVersion = "1.1.0", UpdateUrl = "u", BuyUrl = strBuyUrl, Description = "<p>Version {0}{1}</p>" });
			CDlgUpdateDownloader wndDownloader = null;
			bool bDone = false;
			// A message box is answered with strAnswer; otherwise the visible notification dialog
			// is handled once (bDone is set inside the condition), and act runs on the dialog's
			// thread through Invoke.
			return UpdateServer.Drive(() => CNewUpdateNotificationHandler.OnNewUpdateAvailable("Product", desc, new CMsiPackageInstallerSyncImpl(), ref wndDownloader, m_server.Log),
				form => UpdateServer.Answer(form, strAnswer) || (form is CDlgUpdateNotification dlg && dlg.Visible && !bDone && (bDone = true)
					&& (bool)dlg.Invoke(new Func<bool>(() => act(dlg)))));
		}

		private static bool ChooseRemindItem(CDlgUpdateNotification dlg, string strTag)
		{
			ContextMenuStrip menu = UpdateServer.Field<ContextMenuStrip>(dlg, "m_wndMenuRemindMeLater");
			// Tags hold the reminder in minutes, e.g. "30", or "-1" for skip.
			ToolStripItem item = menu.Items.Cast<ToolStripItem>().Single(i => (string)i.Tag == strTag);
			// BeginInvoke raises the click after the timer tick returns instead of nesting the
			// menu handler inside the tick.
			dlg.BeginInvoke(new MethodInvoker(() => typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(item) })));
			return true;
		}

		[Fact]
		public void NotificationAnswers()
		{
			string strDescription = null;
			CNewUpdateNotificationResponse remind = Notify("", dlg =>
			{
				strDescription = File.ReadAllText(UpdateServer.Field<string>(dlg, "m_strTempHtmlFilePath"));
				Assert.Equal("Update now", UpdateServer.Field<Button>(dlg, "m_wndInstallButton").Text);
				return ChooseRemindItem(dlg, "30");
			});
			Assert.Equal("<p>Version 1.1.0</p>", strDescription);
			Assert.Equal(Action.actionRemindMeLater, remind.Action);
			Assert.Equal(TimeSpan.FromMinutes(30), remind.SpanRemindMeAfter);

			Assert.Equal(Action.actionSkipThisUpdate, Notify("", dlg => ChooseRemindItem(dlg, "-1")).Action);

			// Closing the dialog without choosing aborts with CUpdateAbortException.
			Assert.Throws<CUpdateAbortException>(() => Notify("", dlg => { dlg.BeginInvoke(new MethodInvoker(dlg.Close)); return true; }));
		}

		[Fact]
		public void BuyIsAnsweredAndLoggedAndTheBuyUrlIsInTheErrorReportUnderMono()
		{
			CNewUpdateNotificationResponse response = Notify(m_server.Url + "buy.html", dlg =>
			{
				Button button = UpdateServer.Field<Button>(dlg, "m_wndInstallButton");
				Assert.Equal("Buy", button.Text);
				dlg.BeginInvoke(new MethodInvoker(button.PerformClick));
				return true;
			}, "OK");
			Assert.Equal(Action.actionBuyUpdate, response.Action);
			Assert.Contains("User action: Visiting Buy page.", m_server.LogText());
			// The error box is answered "OK", and LastMessage keeps its text.
			Assert.Contains("Failed to open webpage: " + m_server.Url + "buy.html", UpdateServer.LastMessage);
		}

		[Fact]
		public void DownloaderDownloadsAndInstallsThePatch()
		{
			CDlgUpdateDownloader dlg = new CDlgUpdateDownloader(m_server.Url + "files/ExchangeMigration-1.1.0.msp", new CMsiPackageInstallerSyncImpl(), "Product", m_server.Log);
			// The message boxes are answered "No", then "OK", and the products file must show the
			// patch applied.
			Assert.Equal(DialogResult.OK, UpdateServer.Drive(dlg.ShowDialog, form => UpdateServer.Answer(form, "No") || UpdateServer.Answer(form, "OK")));

			string strProducts = File.ReadAllText(m_server.ProductsFile);
			Assert.Contains("{6B2A4E10-1A2B-4C3D-8E9F-0A1B2C3D4E5F} 1.1.0", strProducts);
			Assert.Contains("patch {A1A2A3A4-1111-4222-8333-444455556666} " + UpdateServer.PatchA, strProducts);
		}

		[Fact]
		public void DownloaderCancelAsksOnceAndNoKeepsItOpen()
		{
			// The .msi can't be installed (no COM): after the error report the dialog stays open.
			bool bReported = false;
			// iAsked counts cancel confirmations and iClicks counts Cancel clicks.
			int iClicks = 0, iAsked = 0;
			CDlgUpdateDownloader dlg = new CDlgUpdateDownloader(m_server.Url + "files/ExchangeMigration365-4.0.0.msi", new CMsiPackageInstallerSyncImpl(), "Product", m_server.Log);
			// "OK" on the error report sets bReported. The first confirmation is answered No and
			// the second Yes. Cancel is clicked only while the dialog is the sole open form and
			// every earlier click has been asked about, so two clicks bring two questions and a
			// Cancel result.
			Assert.Equal(DialogResult.Cancel, UpdateServer.Drive(dlg.ShowDialog, form => UpdateServer.Answer(form, "OK") && (bReported = true)
				|| form.Text == "!!Cancel setup download" && UpdateServer.Answer(form, ++iAsked == 1 ? "No" : "Yes")
				|| form == dlg && bReported && Application.OpenForms.Count == 1 && iClicks == iAsked && ++iClicks > 0
					&& dlg.BeginInvoke(new MethodInvoker(UpdateServer.Field<Button>(dlg, "m_wndCancelButton").PerformClick)) != null));
			Assert.Equal(2, iClicks);
			Assert.Equal(2, iAsked);
		}

		[Fact]
		public void DownloadErrorOffersRetry()
		{
			int iAsked = 0;
			string strOther = null;
			CDlgUpdateDownloader dlg = new CDlgUpdateDownloader(m_server.Url + "files/missing.msp", new CMsiPackageInstallerSyncImpl(), "Product", m_server.Log);
			Assert.Equal(DialogResult.Cancel, UpdateServer.Drive(dlg.ShowDialog, form =>
			{
				// Returning false for the dialog itself lets the other open forms be handled in
				// the same tick.
				if (form == dlg)
					return false;
				if (form.Text == "!!Download error")
					return UpdateServer.Answer(form, iAsked++ == 0 ? "Yes" : "No");
				strOther = form.Text;
				return UpdateServer.Answer(form, "Yes") || UpdateServer.Answer(form, "OK");
			}));
			Assert.Null(strOther);
			Assert.Equal(2, iAsked);
			Assert.True(m_server.LogText().Contains("Downloader: The user selected the option to try again."), m_server.LogText());
		}
	}
}
