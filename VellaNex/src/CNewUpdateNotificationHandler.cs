/*
 * Drives the dialogs shown when an update is found and turns the user's choice into a
 * CNewUpdateNotificationResponse. The notification dialog picks an action: install opens the
 * download dialog, buy opens the purchase page, and skip or remind only record the choice. Closing
 * either dialog without OK is reported by throwing CUpdateAbortException rather than by a return
 * value.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using C2Common;
using C2Common.LogFile;

namespace VellaNex {
	/// <summary>
	/// Determines the action to take when a new update is available for this client.
	/// These actions are: Buy, Install, Skip and Remind later.
	/// </summary>
	public class CNewUpdateNotificationHandler {
		public static CNewUpdateNotificationResponse OnNewUpdateAvailable( string strProductName, CUpdateDescriptor desc, IMsiPackageInstaller installer, ref CDlgUpdateDownloader wndDownloader, C2LogFileCSVManaged<CLogEntryDefault> logFile ) {
			// Stays as the returned value when the dialog's action matches none of the cases
			// below.
			CNewUpdateNotificationResponse response = new CNewUpdateNotificationResponse( CNewUpdateNotificationResponse.EnumActionTakenByClient.actionErrorsOccured );

			logFile.Log( new CLogEntryDefault().InfoMessage( "Displaying Update Notification dialog." ) );

			// Notify of a new update.
			CDlgUpdateNotification notifyWindow = new CDlgUpdateNotification( desc, strProductName );
			if( DialogResult.OK != notifyWindow.ShowDialog() ) {
				throw new CUpdateAbortException( CUpdateAbortException.EnumAbortSource.sourceNewUpdateNotificationWindow );
			}

			CNewUpdateNotificationResponse.EnumActionTakenByClient action = notifyWindow.ClientAction;
			switch( action ) {
				case CNewUpdateNotificationResponse.EnumActionTakenByClient.actionInstallUpdates:
					logFile.Log( new CLogEntryDefault().InfoMessage( "User action: Install update." ) );
					logFile.Log( new CLogEntryDefault().InfoMessage( "Displaying Udpate Download dialog." ) );
					// Display the downloader window.
					wndDownloader = new CDlgUpdateDownloader( desc.URL, installer, strProductName, logFile );
					if( DialogResult.OK == wndDownloader.ShowDialog() ) {
						response = new CNewUpdateNotificationResponse( notifyWindow.ClientAction );
					}
					else {
						logFile.Log( new CLogEntryDefault().InfoMessage( "User has cancelled the Udpate Download dialog." ) );
						// Simulate a user cancel click.
						throw new CUpdateAbortException( CUpdateAbortException.EnumAbortSource.sourceUpdateDownloadWindow );
					}
					break;
				case CNewUpdateNotificationResponse.EnumActionTakenByClient.actionSkipThisUpdate:
					logFile.Log( new CLogEntryDefault().InfoMessage( "User action: Skip update." ) );
					response = new CNewUpdateNotificationResponse( notifyWindow.ClientAction );
					break;
				case CNewUpdateNotificationResponse.EnumActionTakenByClient.actionRemindMeLater:
					logFile.Log( new CLogEntryDefault().InfoMessageV( "User action: Remind me later in {0} minutes.", notifyWindow.RemindIn.TotalMinutes.ToString() ) );
					// Uses the TimeSpan constructor, which sets the action to remind-me-later and
					// carries the chosen delay.
					response = new CNewUpdateNotificationResponse( notifyWindow.RemindIn );
					break;
				case CNewUpdateNotificationResponse.EnumActionTakenByClient.actionBuyUpdate:
					logFile.Log( new CLogEntryDefault().InfoMessage( "User action: Visiting Buy page." ) );
					// Set before opening the page, so a failure to launch the browser still
					// returns the buy action after the error report is shown.
					response = new CNewUpdateNotificationResponse( notifyWindow.ClientAction );
					try {
						Process.Start( desc.BuyUrl );
					} catch( System.Exception ex ) {
						C2WinUI.Dialogs.CDlgErrorReport.Show( String.Format( "Failed to open webpage: {0}\r\n\r\nPlease copy the link and open it in your browser.", desc.BuyUrl ), ex, "Failed to open webpage", null );
					}
					break;
			}

			return response;
		}
	}
}
