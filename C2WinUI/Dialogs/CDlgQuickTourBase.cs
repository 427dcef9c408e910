using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace C2WinUI.Dialogs
{
	#region Class CQuickTourWebBrowser

	/// <summary>
	/// The browser of a quick tour: the pages it shows and the folder that holds them.
	/// </summary>
	public class CQuickTourWebBrowser : WebBrowser
	{
		/// <summary>
		/// The page files, in the order of the tour.
		/// </summary>
		public string[] FileNames { get; set; }

		/// <summary>
		/// The folder of the pages, relative to the program's folder, with Windows separators.
		/// </summary>
		public string FilesDirPath { get; set; }

		/// <summary>
		/// The full path of the page at the given index.
		/// </summary>
		public string GetFilePath(int iIndex)
		{
			string strDir = FilesDirPath.Replace('\\', Path.DirectorySeparatorChar);
			return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strDir, FileNames[iIndex]));
		}
	}

	#endregion // Class CQuickTourWebBrowser

	#region Class CDlgQuickTourBase

	/// <summary>
	/// The quick tour dialog: a browser showing one page at a time, with Close, Previous and Next.
	/// </summary>
	public class CDlgQuickTourBase : Form
	{
		#region Fields

		protected Button m_wndButtonClose;
		protected Button m_wndButtonPrevious;
		protected Button m_wndButtonNext;
		protected CQuickTourWebBrowser m_wndWebBrowser;

		/// <summary>
		/// The index of the page shown.
		/// </summary>
		protected int m_iCurrentPage;

		#endregion

		#region Constructor

		public CDlgQuickTourBase()
		{
			this.m_wndButtonClose = CreateButton("Close", new Point(615, 533));
			this.m_wndButtonPrevious = CreateButton("Previous", new Point(453, 533));
			this.m_wndButtonNext = CreateButton("Next", new Point(534, 533));
			this.m_wndWebBrowser = new CQuickTourWebBrowser();

			this.SuspendLayout();
			this.m_wndWebBrowser.Location = new Point(11, 11);
			this.m_wndWebBrowser.Size = new Size(678, 515);
			this.m_wndWebBrowser.Name = "m_wndWebBrowser";
			this.m_wndButtonClose.Click += delegate { Close(); };
			this.m_wndButtonPrevious.Click += delegate { ShowPage(m_iCurrentPage - 1); };
			this.m_wndButtonNext.Click += delegate { ShowPage(m_iCurrentPage + 1); };
			this.Controls.Add(this.m_wndWebBrowser);
			this.Controls.Add(this.m_wndButtonPrevious);
			this.Controls.Add(this.m_wndButtonNext);
			this.Controls.Add(this.m_wndButtonClose);
			this.ClientSize = new Size(700, 565);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.ResumeLayout(false);
		}

		#endregion

		#region Methods

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ShowPage(0);
		}

		/// <summary>
		/// Shows the page at the given index; an index outside the list changes nothing.
		/// </summary>
		protected void ShowPage(int iIndex)
		{
			if (iIndex < 0 || iIndex >= m_wndWebBrowser.FileNames.Length)
			{
				return;
			}
			m_iCurrentPage = iIndex;
			m_wndWebBrowser.Navigate(new Uri(m_wndWebBrowser.GetFilePath(iIndex)));
			m_wndButtonPrevious.Enabled = iIndex > 0;
			m_wndButtonNext.Enabled = iIndex < m_wndWebBrowser.FileNames.Length - 1;
		}

		private static Button CreateButton(string strText, Point location)
		{
			Button button = new Button();
			button.FlatStyle = FlatStyle.Flat;
			button.Size = new Size(75, 23);
			button.Location = location;
			button.Text = strText;
			button.Name = "m_wndButton" + strText;
			return button;
		}

		#endregion
	}

	#endregion // Class CDlgQuickTourBase
}
