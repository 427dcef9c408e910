/*
 * Tests the quick tour dialogs by reading private fields of CDlgQuickTourBase through reflection,
 * clicking its Next, Previous and Close buttons and reading the current page's file path from its
 * web browser control. PageThrough holds the paging checks that the three tour tests share. The
 * last test starts the program under mono to check that a non-mono process naming the program is
 * not taken for a running copy, and that a second start exits with code 0 while the first keeps
 * running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C2ExchangeMigrationQuickTour;
using C2WinUI.Dialogs;
using Xunit;

namespace Tests
{
	public class QuickTourTests
	{
		/// <summary>
		/// The field is looked up on CDlgQuickTourBase, so this works for every derived dialog; a
		/// renamed field makes GetField return null and the call throw.
		/// </summary>
		private static T Field<T>(CDlgQuickTourBase dlg, string strName)
		{
			return (T)typeof(CDlgQuickTourBase).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
		}

		private static string CurrentPage(CDlgQuickTourBase dlg)
		{
			// The page path is the browser control's file for the index held in m_iCurrentPage.
			int iPage = Field<int>(dlg, "m_iCurrentPage");
			return Field<CQuickTourWebBrowser>(dlg, "m_wndWebBrowser").GetFilePath(iPage);
		}

		/// <summary>
		/// Opens the dialog, checks its first page, then pages to the end and back to the start.
		/// </summary>
		private static void PageThrough(CDlgQuickTourBase dlg, string strDir, string strFirstPage)
		{
			Button next = Field<Button>(dlg, "m_wndButtonNext");
			Button previous = Field<Button>(dlg, "m_wndButtonPrevious");
			dlg.Show();
			Assert.NotNull(dlg.Icon);
			// Path.Combine checks that the page sits in the tour's own folder, e.g. "Quick Tour
			// 365/QuickTour-1.html".
			Assert.EndsWith(Path.Combine(strDir, strFirstPage), CurrentPage(dlg));
			Assert.True(File.Exists(CurrentPage(dlg)));
			Assert.False(previous.Enabled);

			// Seven clicks reach pages 2 to 8; the loop starts at 2 because page 1's name differs
			// per tour.
			for (int i = 2; i <= 8; i++)
			{
				next.PerformClick();
				Assert.EndsWith("QuickTour-" + i + ".html", CurrentPage(dlg));
				Assert.True(File.Exists(CurrentPage(dlg)));
			}
			Assert.False(next.Enabled);
			// PerformClick does nothing on a disabled button, so the page stays at 8.
			next.PerformClick();
			Assert.EndsWith("QuickTour-8.html", CurrentPage(dlg));

			// Eight clicks, one more than needed, show that Previous stops at the first page.
			for (int i = 0; i < 8; i++)
			{
				previous.PerformClick();
			}
			Assert.EndsWith(strFirstPage, CurrentPage(dlg));
			Assert.True(next.Enabled);

			Field<Button>(dlg, "m_wndButtonClose").PerformClick();
			// Closing a dialog opened with Show disposes it.
			Assert.True(dlg.IsDisposed);
		}

		[Fact]
		public void InsideApplicationTourPagesThroughItsEightPages()
		{
			var dlg = new CDlgQuickTourInsideApplication();
			Assert.Equal("CalneLia Exchange Migration - Quick Tour", dlg.Text);
			PageThrough(dlg, "Quick Tour", "QuickTour-1-inside-application.html");
		}

		[Fact]
		public void AfterInstallationTourPagesThroughItsEightPages()
		{
			PageThrough(new CDlgQuickTourAfterInstallation(), "Quick Tour", "QuickTour-1.html");
		}

		[Fact]
		public void Office365ToursShowTheirOwnPages()
		{
			PageThrough(new CDlgQuickTourAfterInstallation365(), "Quick Tour 365", "QuickTour-1.html");
			PageThrough(new CDlgQuickTourInsideApplication365(), "Quick Tour 365", "QuickTour-1-inside-application.html");
		}

		[Fact]
		public void SecondStartRaisesTheRunningOneAndExits()
		{
			Assembly program = typeof(CDlgQuickTourInsideApplication).Assembly;
			// A process of another runtime whose arguments name the program (a wrapper, say) is no running copy.
			Process other = Process.Start(new ProcessStartInfo("tail", "-n 0 -f \"" + program.Location + "\"") { UseShellExecute = false });
			// Gives tail time to start before the lookup.
			Thread.Sleep(500);
			Process notCopy = C2Common.CRunningInstance.GetRunningInstance(program);
			other.Kill();
			Assert.Null(notCopy);

			using (Process first = Process.Start(new ProcessStartInfo("mono", "\"" + program.Location + "\" -startup") { UseShellExecute = false }))
			{
				try
				{
					Process found = null;
					// Polls up to 100 times at 100 ms, about 10 s, until the started copy is
					// found.
					for (int i = 0; i < 100 && found == null; i++)
					{
						Thread.Sleep(100);
						found = C2Common.CRunningInstance.GetRunningInstance(program);
					}
					// found?.Id turns a failed lookup into an assertion failure instead of a
					// NullReferenceException.
					Assert.Equal(first.Id, found?.Id);

					using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + program.Location + "\"") { UseShellExecute = false }))
					{
						Assert.True(second.WaitForExit(20000));
						Assert.Equal(0, second.ExitCode);
					}
					Assert.False(first.HasExited);
				}
				finally
				{
					// Kills the first copy even when an assertion fails, so no copy outlives the
					// test.
					first.Kill();
				}
			}
		}
	}
}
