using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C2Common.LogFile;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The update server stand-in with its sample catalogue, the Windows Installer stand-in's
	/// products file, a fresh settings folder and log for each test, and a driver for the dialogs.
	/// </summary>
	public class UpdateServer : IDisposable
	{
		public const string ProductA = "{6B2A4E10-1A2B-4C3D-8E9F-0A1B2C3D4E5F}";	// free update 1.1.0
		public const string ProductB = "{7C3B5F21-2B3C-4D4E-9FA0-1B2C3D4E5F60}";	// paid update 4.0.0
		public const string PatchA = "{B1D2E3F4-5A6B-4C7D-8E9F-101112131415}";

		private readonly Process m_server;
		public string Url { get; private set; }
		public string ProductsFile { get; } = Path.GetTempFileName();
		public C2LogFileCSVManaged<CLogEntryDefault> Log { get; } = new C2LogFileCSVManaged<CLogEntryDefault> { FilePath = Path.GetTempFileName() };

		public UpdateServer()
		{
			string strRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
			m_server = Process.Start(new ProcessStartInfo("python3", "stubs/update-server/update_server.py stubs/update-server/catalogue.json 0")
				{ WorkingDirectory = strRoot, UseShellExecute = false, RedirectStandardOutput = true });
			Url = m_server.StandardOutput.ReadLine().Split(' ').Last();

			File.Copy(Path.Combine(strRoot, "examples/UpdateExample/msi-products.txt"), ProductsFile, true);
			Environment.SetEnvironmentVariable("C2_MSI_PRODUCTS", ProductsFile);
			string strSettingsDir = Path.GetDirectoryName(VellaNex.CProductUpdateSettings.GetConfFilePath("x"));
			Directory.Delete(strSettingsDir, true);
		}

		public string LogText()
		{
			using (FileStream fs = new FileStream(Log.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				return new StreamReader(fs).ReadToEnd();
		}

		/// <summary>
		/// Runs the given call while a timer hands each open form to act (until act returns true
		/// for one), from inside the call's message loops; after 30 s it closes every form.
		/// </summary>
		public static T Drive<T>(Func<T> call, Func<Form, bool> act)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			int iTicks = 0;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					if (++iTicks > 150)
						form.Close();
					else if (act(form))
						return;
				}
			};
			timer.Start();
			try
			{
				return call();
			}
			finally
			{
				timer.Dispose();
			}
		}

		/// <summary>The text of the last message box answered.</summary>
		public static string LastMessage { get; private set; }

		/// <summary>
		/// Clicks the message box's button of the given text, if the form is a message box.
		/// </summary>
		public static bool Answer(Form form, string strButton)
		{
			Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == strButton);
			if (!form.GetType().FullName.Contains("MessageBox") || button == null)
				return false;
			LastMessage = Field<string>(form, "msgbox_text");
			button.PerformClick();
			return true;
		}

		public static T Field<T>(object obj, string strName)
		{
			return (T)obj.GetType().GetField(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(obj);
		}

		public void Dispose()
		{
			m_server.Kill();
		}
	}
}
