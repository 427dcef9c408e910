/*
 * Builds the layout of the update notice: a web browser anchored on all sides fills the window
 * above two buttons anchored bottom-right, so it grows with the form while the buttons stay in the
 * corner. The Remind me later context menu lists delays whose Tag holds a minute count as text,
 * with -1 meaning skip. The designer code wires Install, Remind me, menu item, Load and FormClosed
 * events to handlers in the other half of the class.
 */
namespace VellaNex
{
    partial class CDlgUpdateNotification
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripMenuItem minutesToolStripMenuItem;
            System.Windows.Forms.ToolStripMenuItem minutesToolStripMenuItem1;
            System.Windows.Forms.ToolStripMenuItem minutesToolStripMenuItem2;
            System.Windows.Forms.ToolStripMenuItem hourToolStripMenuItem;
            System.Windows.Forms.ToolStripMenuItem hoursToolStripMenuItem;
            System.Windows.Forms.ToolStripMenuItem hoursToolStripMenuItem1;
            System.Windows.Forms.ToolStripMenuItem hoursToolStripMenuItem2;
            System.Windows.Forms.ToolStripMenuItem daysToolStripMenuItem;
            System.Windows.Forms.ToolStripMenuItem daysToolStripMenuItem1;
            System.Windows.Forms.ToolStripMenuItem daysToolStripMenuItem2;
            System.Windows.Forms.ToolStripMenuItem neverskupThisUpdateToolStripMenuItem;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CDlgUpdateNotification ) );
            this.m_wndDescriptionWebBrowser = new System.Windows.Forms.WebBrowser();
            this.m_wndInstallButton = new System.Windows.Forms.Button();
            this.m_wndRemindMeButton = new System.Windows.Forms.Button();
            this.m_wndMenuRemindMeLater = new System.Windows.Forms.ContextMenuStrip(this.components);
            minutesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            minutesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            minutesToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            hourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            hoursToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            hoursToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            hoursToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            daysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            daysToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            daysToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            neverskupThisUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_wndMenuRemindMeLater.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_wndDescriptionWebBrowser
            // 
            this.m_wndDescriptionWebBrowser.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right) ) );
            this.m_wndDescriptionWebBrowser.Location = new System.Drawing.Point( 1, 0 );
            this.m_wndDescriptionWebBrowser.MinimumSize = new System.Drawing.Size( 20, 20 );
            this.m_wndDescriptionWebBrowser.Name = "m_wndDescriptionWebBrowser";
            this.m_wndDescriptionWebBrowser.Size = new System.Drawing.Size( 503, 406 );
            this.m_wndDescriptionWebBrowser.TabIndex = 1;
            this.m_wndDescriptionWebBrowser.TabStop = false;
            // 
            // m_wndInstallButton
            // 
            this.m_wndInstallButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) );
            this.m_wndInstallButton.Location = new System.Drawing.Point( 406, 426 );
            this.m_wndInstallButton.Name = "m_wndInstallButton";
            this.m_wndInstallButton.Size = new System.Drawing.Size( 86, 23 );
            this.m_wndInstallButton.TabIndex = 0;
            this.m_wndInstallButton.Text = "Update now";
            this.m_wndInstallButton.UseVisualStyleBackColor = true;
            this.m_wndInstallButton.Click += new System.EventHandler( this.OnInstallButton_Click );
            // 
            // m_wndRemindMeButton
            // 
            this.m_wndRemindMeButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) );
            this.m_wndRemindMeButton.Location = new System.Drawing.Point( 287, 426 );
            this.m_wndRemindMeButton.Name = "m_wndRemindMeButton";
            this.m_wndRemindMeButton.Size = new System.Drawing.Size( 112, 23 );
            this.m_wndRemindMeButton.TabIndex = 1;
            this.m_wndRemindMeButton.Text = "Remind me later...";
            this.m_wndRemindMeButton.UseVisualStyleBackColor = true;
            this.m_wndRemindMeButton.Click += new System.EventHandler( this.OnRemindMeButton_Click );
            // 
            // m_wndMenuRemindMeLater
            // 
            this.m_wndMenuRemindMeLater.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            minutesToolStripMenuItem,
            minutesToolStripMenuItem1,
            minutesToolStripMenuItem2,
            hourToolStripMenuItem,
            hoursToolStripMenuItem,
            hoursToolStripMenuItem1,
            hoursToolStripMenuItem2,
            daysToolStripMenuItem,
            daysToolStripMenuItem1,
            daysToolStripMenuItem2,
            neverskupThisUpdateToolStripMenuItem} );
            this.m_wndMenuRemindMeLater.Name = "m_wndMenuRemindMeLater";
            this.m_wndMenuRemindMeLater.Size = new System.Drawing.Size( 200, 246 );
            this.m_wndMenuRemindMeLater.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler( this.OnMenuRemindMeLater_ItemClicked );
            // 
            // minutesToolStripMenuItem
            // 
            minutesToolStripMenuItem.Name = "minutesToolStripMenuItem";
            minutesToolStripMenuItem.Size = new System.Drawing.Size( 199, 22 );
            minutesToolStripMenuItem.Tag = "15";
            minutesToolStripMenuItem.Text = "15 minutes";
            // 
            // minutesToolStripMenuItem1
            // 
            minutesToolStripMenuItem1.Name = "minutesToolStripMenuItem1";
            minutesToolStripMenuItem1.Size = new System.Drawing.Size( 199, 22 );
            minutesToolStripMenuItem1.Tag = "30";
            minutesToolStripMenuItem1.Text = "30 minutes";
            // 
            // minutesToolStripMenuItem2
            // 
            minutesToolStripMenuItem2.Name = "minutesToolStripMenuItem2";
            minutesToolStripMenuItem2.Size = new System.Drawing.Size( 199, 22 );
            minutesToolStripMenuItem2.Tag = "45";
            minutesToolStripMenuItem2.Text = "45 minutes";
            // 
            // hourToolStripMenuItem
            // 
            hourToolStripMenuItem.Name = "hourToolStripMenuItem";
            hourToolStripMenuItem.Size = new System.Drawing.Size( 199, 22 );
            hourToolStripMenuItem.Tag = "60";
            hourToolStripMenuItem.Text = "1 hour";
            // 
            // hoursToolStripMenuItem
            // 
            hoursToolStripMenuItem.Name = "hoursToolStripMenuItem";
            hoursToolStripMenuItem.Size = new System.Drawing.Size( 199, 22 );
            hoursToolStripMenuItem.Tag = "240";
            hoursToolStripMenuItem.Text = "4 hours";
            // 
            // hoursToolStripMenuItem1
            // 
            hoursToolStripMenuItem1.Name = "hoursToolStripMenuItem1";
            hoursToolStripMenuItem1.Size = new System.Drawing.Size( 199, 22 );
            hoursToolStripMenuItem1.Tag = "480";
            hoursToolStripMenuItem1.Text = "8 hours";
            // 
            // hoursToolStripMenuItem2
            // 
            hoursToolStripMenuItem2.Name = "hoursToolStripMenuItem2";
            hoursToolStripMenuItem2.Size = new System.Drawing.Size( 199, 22 );
            hoursToolStripMenuItem2.Tag = "1440";
            hoursToolStripMenuItem2.Text = "24 hours";
            // 
            // daysToolStripMenuItem
            // 
            daysToolStripMenuItem.Name = "daysToolStripMenuItem";
            daysToolStripMenuItem.Size = new System.Drawing.Size( 199, 22 );
            daysToolStripMenuItem.Tag = "2880";
            daysToolStripMenuItem.Text = "2 days";
            // 
            // daysToolStripMenuItem1
            // 
            daysToolStripMenuItem1.Name = "daysToolStripMenuItem1";
            daysToolStripMenuItem1.Size = new System.Drawing.Size( 199, 22 );
            daysToolStripMenuItem1.Tag = "4320";
            daysToolStripMenuItem1.Text = "3 days";
            // 
            // daysToolStripMenuItem2
            // 
            daysToolStripMenuItem2.Name = "daysToolStripMenuItem2";
            daysToolStripMenuItem2.Size = new System.Drawing.Size( 199, 22 );
            daysToolStripMenuItem2.Tag = "10080";
            daysToolStripMenuItem2.Text = "7 days";
            // 
            // neverskupThisUpdateToolStripMenuItem
            // 
            neverskupThisUpdateToolStripMenuItem.Name = "neverskupThisUpdateToolStripMenuItem";
            neverskupThisUpdateToolStripMenuItem.Size = new System.Drawing.Size( 199, 22 );
            neverskupThisUpdateToolStripMenuItem.Tag = "-1";
            neverskupThisUpdateToolStripMenuItem.Text = "Never (skip this update)";
            // 
            // CDlgUpdateNotification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 504, 461 );
            this.Controls.Add( this.m_wndRemindMeButton );
            this.Controls.Add( this.m_wndInstallButton );
            this.Controls.Add( this.m_wndDescriptionWebBrowser );
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.Name = "CDlgUpdateNotification";
            this.Text = "CalneLia - New update available!";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.OnForm_Closed );
            this.Load += new System.EventHandler( this.This_Load );
            this.m_wndMenuRemindMeLater.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.WebBrowser m_wndDescriptionWebBrowser;
        private System.Windows.Forms.Button m_wndInstallButton;
        private System.Windows.Forms.Button m_wndRemindMeButton;
        /// <summary>
        /// The menu items are locals reachable only through this menu's Items. Their Tag strings
        /// are parsed into minutes by the ItemClicked handler.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip m_wndMenuRemindMeLater;

    }
}
