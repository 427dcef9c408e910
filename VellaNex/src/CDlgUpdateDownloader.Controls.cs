/*
 * Builds the layout of the download dialog: a status label, a progress bar and a Cancel button sit
 * in a fixed-size, non-maximizable window. The designer code hooks the Cancel button's Click event
 * and the form's FormClosing event to handlers in the other half of the class. It restores the
 * icon from the form's resources. Dispose releases the components container when one exists, then
 * passes the call to the base Form.
 */
namespace VellaNex
{
    partial class CDlgUpdateDownloader
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CDlgUpdateDownloader ) );
            this.m_wndDownloadStatusLabel = new System.Windows.Forms.Label();
            this.m_wndCancelButton = new System.Windows.Forms.Button();
            this.m_wndProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // m_wndDownloadStatusLabel
            // 
            this.m_wndDownloadStatusLabel.Location = new System.Drawing.Point( 303, 14 );
            this.m_wndDownloadStatusLabel.Name = "m_wndDownloadStatusLabel";
            this.m_wndDownloadStatusLabel.Size = new System.Drawing.Size( 140, 23 );
            this.m_wndDownloadStatusLabel.TabIndex = 7;
            this.m_wndDownloadStatusLabel.Text = "<status>";
            // 
            // m_wndCancelButton
            // 
            this.m_wndCancelButton.Location = new System.Drawing.Point( 187, 79 );
            this.m_wndCancelButton.Name = "m_wndCancelButton";
            this.m_wndCancelButton.Size = new System.Drawing.Size( 75, 23 );
            this.m_wndCancelButton.TabIndex = 8;
            this.m_wndCancelButton.Text = "Cancel";
            this.m_wndCancelButton.UseVisualStyleBackColor = true;
            this.m_wndCancelButton.Click += new System.EventHandler( this.OnCancelButton_Click );
            // 
            // m_wndProgress
            // 
            this.m_wndProgress.Location = new System.Drawing.Point( 16, 40 );
            this.m_wndProgress.Name = "m_wndProgress";
            this.m_wndProgress.Size = new System.Drawing.Size( 428, 23 );
            this.m_wndProgress.TabIndex = 9;
            // 
            // CDlgUpdateDownloader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 455, 115 );
            this.Controls.Add( this.m_wndProgress );
            this.Controls.Add( this.m_wndCancelButton );
            this.Controls.Add( this.m_wndDownloadStatusLabel );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.Name = "CDlgUpdateDownloader";
            this.Text = "CalneLia - Downloading update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.CDlgUpdateDownloader_FormClosing );
            this.ResumeLayout( false );

        }

        #endregion

        /// <summary>
        /// These three controls are the only ones the download logic updates: the label and bar
        /// change on progress, and the button closes the form.
        /// </summary>
        private System.Windows.Forms.Label m_wndDownloadStatusLabel;
        private System.Windows.Forms.Button m_wndCancelButton;
        private System.Windows.Forms.ProgressBar m_wndProgress;
    }
}
