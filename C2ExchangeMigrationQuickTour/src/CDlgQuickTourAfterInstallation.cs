using System.ComponentModel;

namespace C2ExchangeMigrationQuickTour
{
	#region Class CDlgQuickTourAfterInstallation

	/// <summary>
	/// The dialog shows the quick tour.
	/// </summary>
	public class CDlgQuickTourAfterInstallation : C2WinUI.Dialogs.CDlgQuickTourBase
	{
		#region Fields

		/// <summary>
		/// Stays null because no designer component is added to it here, so the disposal check
		/// below skips it.
		/// </summary>
		private IContainer components = null;

		#endregion

		#region Constructor/destructor

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="CDlgQuickTourAfterInstallation"/> class.
		/// </summary>
		public CDlgQuickTourAfterInstallation()
		{
			//
			// Required for Windows Form Designer support.
			//

			InitializeComponent();
		}

		#region Overrides

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only when called from Dispose(), never from the
			// finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The base dialog still owns the browser and the buttons, so its cleanup must always
			// run.
			base.Dispose(disposing);
		}

		#endregion // Overrides

		#endregion // Constructor/destructor

		#region Methods

		#region Initialize

		/// <summary>
		/// Initializes components of an associated form. 
		/// This method is called from the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = 
				new System.ComponentModel.ComponentResourceManager(
					typeof(CDlgQuickTourAfterInstallation));

			#region Dialog setup

			this.SuspendLayout();

			//
			// When FlatStyle is set to Flat, it is necessary to set FlatAppearance 
			// properties to avoid moving pictures by few pixels after clicking button.
			//

			this.m_wndButtonClose.FlatAppearance.BorderSize = 0;
			this.m_wndButtonClose.FlatAppearance.MouseDownBackColor = 
				System.Drawing.Color.Transparent;
			this.m_wndButtonClose.FlatAppearance.MouseOverBackColor = 
				System.Drawing.Color.Transparent;

			this.m_wndButtonPrevious.FlatAppearance.BorderSize = 0;
			this.m_wndButtonPrevious.FlatAppearance.MouseDownBackColor = 
				System.Drawing.Color.Transparent;
			this.m_wndButtonPrevious.FlatAppearance.MouseOverBackColor = 
				System.Drawing.Color.Transparent;

			this.m_wndButtonNext.FlatAppearance.BorderSize = 0;
			this.m_wndButtonNext.FlatAppearance.MouseDownBackColor = 
				System.Drawing.Color.Transparent;
			this.m_wndButtonNext.FlatAppearance.MouseOverBackColor = 
				System.Drawing.Color.Transparent;

			//
			// The point should remain unmodified due to positions of 
			// buttons Close, Previous, Next.
			//

			this.m_wndWebBrowser.FileNames = new string[] {
				"QuickTour-1.html",
				"QuickTour-2.html",
				"QuickTour-3.html",
				"QuickTour-4.html",
				"QuickTour-5.html",
				"QuickTour-6.html",
				"QuickTour-7.html",
				"QuickTour-8.html"
			};

			this.m_wndWebBrowser.FilesDirPath = 
				"..\\Main\\C2ExchangeMigration.Setups.Full\\Data\\Quick Tour";

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(700, 565);
			this.Icon = C2ExchangeMigrationQuickTour.Properties.Resources.Program_Icon;
			this.MinimizeBox = true;
			this.Name = "CDlgQuickTourAfterInstallation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CalneLia Exchange Migration - Quick Tour";

			this.ResumeLayout(false);

			#endregion //Dialog setup

		}

		#endregion // Initialize

		#endregion // Methods
	}

	#endregion // Class CDlgQuickTourAfterInstallation
}
