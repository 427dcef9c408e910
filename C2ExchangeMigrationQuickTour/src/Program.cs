/*
 * Runs the quick tour as a single-instance Windows Forms program: Main looks for another running
 * process of this assembly and brings it to the front if one is found, otherwise it sets up visual
 * styles and runs the form that GetStartingForm picks from the command line. An exception that
 * reaches Main is shown in a message box titled with the product name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using C2Common;

namespace C2ExchangeMigrationQuickTour
{
	#region Class Program

	/// <summary>
	/// Launching the quick tour.
	/// </summary>
	internal static class Program
	{
		#region Methods

		#region Main

		/// <summary>
		/// Main method.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			try
			{
				// Check instance:
				Process objProcess = 
					C2Common.CRunningInstance.GetRunningInstance(
						Assembly.GetExecutingAssembly());
				if (objProcess != null)
				{
					// Previous instance is running

					C2Common.CRunningInstance.BringInstanceToFront(objProcess);
				}
				else
				{
					// First instance started.

					Application.EnableVisualStyles();
					// This must run before any window is created, so it comes before
					// GetStartingForm builds the form.
					Application.SetCompatibleTextRenderingDefault(false);

					Form frmStartingForm = GetStartingForm();

					Application.Run(frmStartingForm);
				}
			}
			#region Handling exception

			catch (Exception exc)
			{
				MessageBox.Show(exc.Message,
					C2ExchangeMigration.Common.Configuration.CProductConfig.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			#endregion // Handling exception
		}

		#region GetStartingForm

		/// <summary>
		/// Gets the starting form based on program arguments.
		/// </summary>
		/// <returns>The starting form.</returns>
		private static Form GetStartingForm()
		{
			Form frmStartingForm; 

			List<string> listArgs = new List<string>(Environment.GetCommandLineArgs());

			// The match is exact and case-sensitive on a whole argument: "-startup" gives the
			// after-installation tour, while "-Startup" or no argument gives the
			// inside-application tour.
			if (listArgs.Contains("-startup"))
			{
				frmStartingForm = new CDlgQuickTourAfterInstallation();
			}
			else
			{
				frmStartingForm = new CDlgQuickTourInsideApplication();
			}

			return frmStartingForm;
		}

		#endregion // GetStartingForm

		#endregion // Main

		#endregion Methods
	}

	#endregion // Class Program
}
