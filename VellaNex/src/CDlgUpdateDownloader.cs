/*
 * Downloads one update file into the temp folder, shows its progress, and hands the finished file
 * to an installer. The constructor creates a CFileDownloader and subscribes to its begin,
 * progress, finished and error events. OnLoad starts the transfer with Proceed. Each handler
 * marshals its work onto the form's thread through Invoke or BeginInvoke before touching controls.
 * Begin sets up the bar, progress moves it, finished picks an install method by file extension,
 * and error offers a retry. FormClosing asks the user to confirm a cancel and aborts the
 * downloader on any close that did not end in OK.
 */
using System;
using System.Windows.Forms;
using C2WinUI.Dialogs;
using C2Common;
using C2Common.LogFile;
using System.IO;

namespace VellaNex
{
    public partial class CDlgUpdateDownloader : Form
    {
        /// <summary>
        /// Divisor that turns byte counts into megabytes, 1024 * 1024 = 1048576, so 5242880 bytes
        /// shows as 5.0 MB.
        /// </summary>
        private const int m_bytesPerMegabate = 1024 * 1024;
        /// <summary>
        /// Created once in the constructor and reused for retries, where it is aborted and then
        /// sent Proceed again.
        /// </summary>
        private CFileDownloader m_downloader = null;
        private String m_strSourceUrl;
        private String m_strTargetPath;

        /// <summary>
        /// Receives the downloaded file path only once the download has finished, with the method
        /// chosen by extension in HandlerOnClose.
        /// </summary>
        private IMsiPackageInstaller m_installer;

        private String m_strProductName;

        /// <summary>
        /// Set only when the user declines a retry, so that the close that follows skips the cancel
        /// confirmation in FormClosing.
        /// </summary>
        private bool m_bDownloadFailed = false;

        /// <summary>
        /// Must not be null: the constructor logs through it before anything else, and every
        /// handler logs its exceptions here.
        /// </summary>
        private C2LogFileCSVManaged<CLogEntryDefault> m_logFile = null;

        public CDlgUpdateDownloader( String strSourceUrl, IMsiPackageInstaller installer, String strProductName,
            C2LogFileCSVManaged<CLogEntryDefault> logFile )
        {
            m_strSourceUrl = strSourceUrl;
            m_installer = installer;
            m_strProductName = strProductName;
            m_logFile = logFile;

            // This entry is written before InitializeComponent, so a failure while building
            // controls still leaves an initialization line in the log.
            m_logFile.Log( new CLogEntryDefault().InfoMessage( "Downloader: Initializing." ) );
            
            InitializeComponent();

            // download
            m_strTargetPath = Path.Combine( Path.GetTempPath(), Path.GetFileName( strSourceUrl ) );

            // The target path is the temp folder joined with the last path segment of the source,
            // so a source ending in /pkg/update.msp is saved as update.msp in the temp folder, and
            // its extension later selects the installer.
            m_downloader = new CFileDownloader( m_strSourceUrl, m_strTargetPath );

            // All four subscriptions are made before OnLoad calls Proceed, so no event from the
            // first run can be missed.
            m_downloader.EventBegin += new Action<long>( HandlerOnDownloaderBegin );
            m_downloader.EventProgress += new Function<long, long, bool>( HandlerOnDownloaderProgress );
            m_downloader.EventOnFinished += new EventHandler( m_downloader_EventOnFinished );
            m_downloader.EventOnError += new Action<string>( m_downloader_EventOnError );

            // Centers the dialog over its owner when it is shown with an owner.
            this.StartPosition = FormStartPosition.CenterParent;
        }

        protected override void OnLoad( EventArgs e )
        {
            try
            {
                // Calling the base first raises the Load event before the title is replaced and
                // the download begins.
                base.OnLoad( e );

                // Replaces the designer's fixed title with the product name passed in.
                this.Text = m_strProductName + " - !!Downloading update";
                m_wndDownloadStatusLabel.Text = String.Empty;

                m_logFile.Log( new CLogEntryDefault().InfoMessage( "Downloader: Download started." ) );
                // An exception from starting the transfer is shown and logged, but the dialog
                // stays open with an empty status label.
                m_downloader.Proceed();
            }
            catch( Exception ex )
            {
                CDlgErrorReport.Show( ex );
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
            }
        }

        /// <summary>
        /// Runs on the form's thread, called through HandlerOnDownloaderBegin with the total size
        /// in bytes. It makes that size the bar's Maximum so later positions in bytes map onto it
        /// directly.
        /// </summary>
        private void InitProgress( long iRange)
        {
            try
            {
                // set progress bar values for updating process
                m_wndProgress.Visible = true;
                m_wndProgress.Minimum = 0;
                m_wndProgress.Maximum = (int)iRange;
                float iRangeMegs = (float)iRange / (float)m_bytesPerMegabate;
                // For a range of 3145728 bytes the label reads "0.0 MB / 3.0 MB". After AutoSize
                // the label's Left is set so its right edge ends 5 pixels past the bar's right
                // edge: 16 + 428 + 5 = 449 with the designer sizes.
                m_wndDownloadStatusLabel.Text = String.Format( "0.0 MB / {0:0.0} MB", iRangeMegs );
                // adjust the display size
                m_wndDownloadStatusLabel.AutoSize = true;
                // adjust the right margin
                m_wndDownloadStatusLabel.Left =
                    m_wndProgress.Left + ( m_wndProgress.Width - m_wndDownloadStatusLabel.Width ) + 5;
            }
            catch( Exception ex )
            {
                // Errors are logged and reported but not rethrown, so the begin event's caller
                // goes on normally.
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
            }
        }

        /// <summary>
        /// Called on the form's thread through HandlerOnDownloaderProgress. A range of zero or less
        /// leaves the bar and label untouched. The method returns true whatever happens.
        /// </summary>
        private bool SetProgressPos( long iPos, long iRange )
        {
            try
            {
                // position of the progress bar
                if( iRange > 0 )
                {
                    // The bar's Value must lie between Minimum and the Maximum set in
                    // InitProgress. A position outside that range throws and lands in the general
                    // catch below.
                    m_wndProgress.Value = (int)iPos;
                    float iPosMegs = (float)iPos / (float)m_bytesPerMegabate;
                    float iRangeMegs = (float)iRange / (float)m_bytesPerMegabate;
                    // Example: 1572864 of 3145728 bytes shows "1.5 MB / 3.0 MB", and the label is
                    // aligned right again because its width changes with the text.
                    m_wndDownloadStatusLabel.Text = String.Format( "{0:0.0} MB / {1:0.0} MB", iPosMegs, iRangeMegs );
                    // adjust the display size
                    m_wndDownloadStatusLabel.AutoSize = true;
                    // adjust the right margin
                    m_wndDownloadStatusLabel.Left =
                        m_wndProgress.Left + ( m_wndProgress.Width - m_wndDownloadStatusLabel.Width ) + 5;
                }
            }
            catch( System.Threading.ThreadAbortException )
            {
            }
            catch( Exception ex )
            {
                // Reports the error to the user but keeps the download running.
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error", true ) );
                CDlgErrorReport.Show( ex );
            }
            // The value goes back through Invoke to HandlerOnDownloaderProgress, which ignores it
            // and itself always returns true.
            return true;
        }

        /// <summary>
        /// When called from a thread other than the form's, it posts itself to the form's thread
        /// with BeginInvoke and returns at once, without waiting for the user's answer.
        /// </summary>
        private void m_downloader_EventOnError( string strError )
        {
            try
            {
                if( InvokeRequired )
                {
                    this.BeginInvoke( new Action<string>( m_downloader_EventOnError ), new object[] { strError } );
                    return;
                }
                m_logFile.Log( new CLogEntryDefault().ErrorMessageV(
                    "Downloader: Error while downloading: {0}", strError ) );
                // Only Yes retries. No and Cancel both fall into the failure branch and close the
                // dialog.
                if( DialogResult.Yes == MessageBox.Show(
                    String.Format( "!!Error while downloading setup file: {0}\n\nDo you want to try again now?", strError ),
                    "!!Download error",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Error ) )
                {
                    m_logFile.Log( new CLogEntryDefault().InfoMessage( "Downloader: The user selected the option to try again." ) );
                    try
                    {
                        // The current transfer is aborted before it is restarted. A
                        // ThreadAbortException from Abort is swallowed so that Proceed still runs.
                        m_downloader.Abort();
                    }
                    catch( System.Threading.ThreadAbortException )
                    {
                    }
                    // The retry reuses the same source URL and target path, and the same event
                    // subscriptions.
                    m_downloader.Proceed();
                }
                else
                {
                    // The flag must be set before Close so FormClosing does not ask for
                    // confirmation. Because the result is Cancel, FormClosing still aborts the
                    // downloader.
                    m_bDownloadFailed = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch( Exception ex )
            {
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
            }
        }

        /// <summary>
        /// Invoke blocks until HandlerOnClose has run on the form's thread. The
        /// InvalidOperationException Invoke throws when the form has no window handle, for example
        /// after it was closed, is ignored.
        /// </summary>
        void m_downloader_EventOnFinished( object sender, EventArgs e )
        {
            try
            {
                this.Invoke( new C2Common.Action( HandlerOnClose ) );
            }
            catch( System.Threading.ThreadAbortException )
            {
            }
            catch( InvalidOperationException )
            {
            }
            catch( Exception ex )
            {
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
            }
        }

        /// <summary>
        /// Picks the install method from the file extension, ignoring case: .msp goes to
        /// InstallPatch, .msi to InstallProduct and .exe to RunSetup. Anything else, including a
        /// file with no extension, goes to InstallUnknownUpdate. For example, Setup.MSI is
        /// installed with InstallProduct.
        /// </summary>
        void HandlerOnClose()
        {
            try
            {
                m_logFile.Log( new CLogEntryDefault().InfoMessageV(
                    "Downloader: Download finished. Starting installation: {0}", m_strTargetPath ) );

                String strUpdateExt = Path.GetExtension( m_strTargetPath );
                if( String.Compare( strUpdateExt, ".msp", true ) == 0 )
                {
                    // Patch
                    m_installer.InstallPatch( m_strTargetPath );
                }
                else if( String.Compare( strUpdateExt, ".msi", true ) == 0 )
                {
                    // Product
                    m_installer.InstallProduct( m_strTargetPath );
                }
                else if( String.Compare( strUpdateExt, ".exe", true ) == 0 )
                {
                    m_installer.RunSetup( m_strTargetPath );
                }
                else
                {
                    m_installer.InstallUnknownUpdate( m_strTargetPath );
                }

                // The OK result is set before Close so FormClosing neither asks for confirmation
                // nor aborts the finished downloader. If the installer throws, these lines are
                // skipped and the dialog stays open.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch( System.Threading.ThreadAbortException )
            {
            }
            catch( Exception ex )
            {
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
            }
        }

        /// <summary>
        /// Invoke waits for SetProgressPos to finish on the form's thread, so each progress
        /// callback returns only after the display has been updated. If the form cannot be invoked,
        /// or the update fails, the download is aborted and the form closed. The return value is
        /// always true.
        /// </summary>
        private bool HandlerOnDownloaderProgress( long iPos, long iRange )
        {
            try
            {
                this.Invoke( new Function<long, long, bool>( SetProgressPos ), new object[] { iPos, iRange } );
            }
            catch( System.Threading.ThreadAbortException )
            {
                TryAbortDownloading();
                this.Close();
            }
            catch( InvalidOperationException )
            {
                TryAbortDownloading();
                this.Close();
            }
            catch( Exception ex )
            {
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
                TryAbortDownloading();
                this.Close();
            }
            return true;
        }

        /// <summary>
        /// Forwards the total size to InitProgress on the form's thread and waits for it to finish.
        /// </summary>
        private void HandlerOnDownloaderBegin( long iRange )
        {
            try
            {
                this.Invoke( new Action<long>( InitProgress ), new object[] { iRange } );
            }
            catch( System.Threading.ThreadAbortException )
            {
            }
            catch( Exception ex )
            {
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
            }
        }

        private void OnCancelButton_Click( object sender, EventArgs e )
        {
            try
            {
                // The closing asks the user.
                Close();
            }
            catch( Exception ex )
            {
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
            }
        }

        /// <summary>
        /// Asks for confirmation only when the close reason is UserClosing, the result is not OK
        /// and no download failure has been recorded. The OK result and the failure flag keep the
        /// install path and the declined-retry path from prompting. A No answer cancels the close.
        /// Every other close without an OK result aborts the downloader.
        /// </summary>
        private void CDlgUpdateDownloader_FormClosing( object sender, FormClosingEventArgs e )
        {
            try
            {
                if( e.CloseReason == CloseReason.UserClosing && this.DialogResult != DialogResult.OK && !m_bDownloadFailed )
                    if( DialogResult.No == MessageBox.Show(
                        "!!Are you sure you want to cancel setup download?",
                        "!!Cancel setup download",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question ) )
                    {
                        // Clears a result such as Cancel that may already have been set, so the
                        // dialog stays open with no outcome recorded.
                        this.DialogResult = DialogResult.None;
                        e.Cancel = true;
                        return;
                    }

                if( this.DialogResult != DialogResult.OK )
                {
                    // Runs for cancel, for a declined retry and for any other close without an OK
                    // result, but never after a successful install.
                    m_downloader.Abort();
                }
            }
            catch( Exception ex )
            {
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
            }
        }

        /// <summary>
        /// Public so other code can stop the transfer. A ThreadAbortException is swallowed, and any
        /// other exception is logged and shown instead of being rethrown.
        /// </summary>
        public void TryAbortDownloading()
        {
            try
            {
                m_downloader.Abort();
            }
            catch( System.Threading.ThreadAbortException )
            {
            }
            catch( Exception ex )
            {
                m_logFile.Log( new CLogEntryDefault().Exception( ex, "Downloader error.", true ) );
                CDlgErrorReport.Show( ex );
            }
        }

    }
}
