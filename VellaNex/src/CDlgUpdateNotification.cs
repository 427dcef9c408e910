/*
 * Shows an available update and records the user's decision for the caller to read after the
 * dialog closes. On Load the description is filled in, written to a temp HTML file and loaded in
 * the browser. The buttons and the reminder menu set ClientAction, and RemindIn when a reminder is
 * chosen, then close with OK. The temp file is deleted when the form closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C2Interop;
using C2WinUI.Dialogs;
using System.IO;
using System.Text.RegularExpressions;

namespace VellaNex
{
    public partial class CDlgUpdateNotification : Form
    {
        /// <summary>
        /// The constructor sets this to skip, so a dialog closed without any choice reports
        /// actionSkipThisUpdate.
        /// </summary>
        public CNewUpdateNotificationResponse.EnumActionTakenByClient ClientAction { get; set; }
        /// <summary>
        /// Stays zero unless a reminder delay is chosen from the menu.
        /// </summary>
        public TimeSpan RemindIn { get; set; }
        
        private CUpdateDescriptor m_updateDesc = null;
        private string m_strProductName;
        /// <summary>
        /// True when the descriptor has a non-empty BuyUrl; it relabels the main button Buy and
        /// sends its click to Buy instead of Install.
        /// </summary>
        private bool m_bPaidUpdate = false;

        private string m_strTempHtmlFilePath = "";

        public CDlgUpdateNotification( CUpdateDescriptor desc, string strProductName )
        {
            m_updateDesc = desc;
            m_strProductName = strProductName;
            m_bPaidUpdate = ( !string.IsNullOrEmpty( m_updateDesc.BuyUrl ) );

            InitializeComponent();

            ClientAction = CNewUpdateNotificationResponse.EnumActionTakenByClient.actionSkipThisUpdate;
            RemindIn = TimeSpan.Zero;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        private void This_Load( object sender, EventArgs e )
        {
            try
            {
                this.Text = m_strProductName + " - Update";

                // A null result from PrepareDescription still produces an empty file, because
                // Write with a null string writes nothing.
                if( m_bPaidUpdate ) m_wndInstallButton.Text = "Buy";

                String strDescription = PrepareDescription( m_updateDesc );

                // GetTempFileName creates an empty file with a unique name, which CreateText then
                // overwrites with the description.
                m_strTempHtmlFilePath = Path.GetTempFileName();
                using( StreamWriter writer = File.CreateText( m_strTempHtmlFilePath ) )
                {
                    writer.Write( strDescription );
                }
                String strFileName = "file:///" + m_strTempHtmlFilePath.Replace( '\\', '/' );
                m_wndDescriptionWebBrowser.Navigate( strFileName );

                CUser32.SetForegroundWindow( this.Handle );
            }
            catch( Exception ex )
            {
                CDlgErrorReport.Show( ex );
            }
        }

        /// <summary>
        /// Returns null for a null descriptor and an empty description unchanged. Otherwise, while
        /// any single-digit placeholder remains, it replaces {0} with TargetVersion and each later
        /// index with nothing. For example, "Version {0} {2}" becomes "Version 2.1 {2}", is
        /// unchanged at index 1, and loses {2} at index 2. The loop stops once no placeholder is
        /// left.
        /// </summary>
        private String PrepareDescription( CUpdateDescriptor updateDesc )
        {
            if( updateDesc == null )
                return null;
            if( String.IsNullOrEmpty( updateDesc.Description ) )
                return updateDesc.Description;

            String strDesc = updateDesc.Description;

            Regex regex = new Regex( @"{\d}" );

            int iArgIndex = 0;
            while( regex.Match( strDesc ).Success )
            {
                String strName = @"\{" + iArgIndex.ToString() + @"\}";
                String strValue = String.Empty;
                if( iArgIndex == 0 )
                    strValue = updateDesc.TargetVersion;

                strDesc = Regex.Replace( strDesc, strName, strValue );
                ++iArgIndex;
            }

            return strDesc;
        }

        private void Install()
        {
            try
            {
                ClientAction = CNewUpdateNotificationResponse.EnumActionTakenByClient.actionInstallUpdates;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch( Exception ex )
            {
                CDlgErrorReport.Show( ex );
            }
        }

        private void Buy()
        {
            ClientAction = CNewUpdateNotificationResponse.EnumActionTakenByClient.actionBuyUpdate;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnInstallButton_Click( object sender, EventArgs e )
        {
            if( m_bPaidUpdate )
                Buy();
            else
                Install();
        }

        private void OnRemindMeButton_Click( object sender, EventArgs e )
        {
            Button remindMeButton = ( Button ) sender;

            m_wndMenuRemindMeLater.Show( remindMeButton, 0, remindMeButton.Height );
        }

        /// <summary>
        /// Sets the action and delay but does not close; the menu handler closes afterwards. For
        /// example, 240 minutes gives a four-hour TimeSpan.
        /// </summary>
        private void RemindMe( int iMinutes )
        {
            ClientAction = CNewUpdateNotificationResponse.EnumActionTakenByClient.actionRemindMeLater;
            RemindIn = new TimeSpan( 0, iMinutes, 0 );
        }

        private void OnMenuRemindMeLater_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            if( e.ClickedItem == null ) return;
            // The Tag text is converted to minutes, so "1440" sets a 24-hour reminder, while "-1"
            // is not positive and goes to the skip confirmation.
            int iMinutes = Convert.ToInt32( e.ClickedItem.Tag );
            if( iMinutes > 0 )
            {
                RemindMe( iMinutes );
            }
            else
            {
                if( DialogResult.No == MessageBox.Show(
                    "Are you sure you do not want to upgrade at all? The new version of the program has a lot of great features.",
                    "Skip update?",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question ) )
                {
                    // Answering No keeps the dialog open and leaves ClientAction as it was.
                    return;
                }
                ClientAction = CNewUpdateNotificationResponse.EnumActionTakenByClient.actionSkipThisUpdate;
            }

            // Reached after a reminder is chosen or a skip is confirmed; both close with OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnForm_Closed( object sender, FormClosedEventArgs e )
        {
            // remove the file only if the form is closed
            // don't remove in dispose, because we could need it during the form process
            try
            {
                // Any exception from deleting the file is ignored, so closing never fails.
                File.Delete( m_strTempHtmlFilePath );
            }
            catch( Exception )
            {
            }
        }
    }
}
