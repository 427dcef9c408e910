/*
 * Launches Windows Installer packages through the shell without waiting for them: a package whose
 * product is already installed is repaired via msiexec, anything else is opened directly.
 */
using System;
using System.Text;

using C2Interop;
 
namespace VellaNex {
	public class CMsiPackageInstallerAsyncImpl : IMsiPackageInstaller {
		#region IMsiPackageInstaller Members

		public void InstallProduct( string strPackagePath ) {
			// Need to reset the window to NULL, otherwise subsequent MSI function calls will fail.
			IntPtr ip = new IntPtr(0);
			CMsiInterop.MsiSetInternalUI( 5, ref ip );

			// The package's ProductCode is read so it can be matched against installed products.
			String strProductId = CMsiSql.GetMsiProperty( strPackagePath, "ProductCode" );
			bool bExists = false;

			StringBuilder sb = new StringBuilder( 1024 );
			int iIndex = 0;
			// Products are enumerated by index until the call returns nonzero; post-increment
			// advances the index each pass.
			while( 0 == CMsiInterop.MsiEnumProducts( iIndex++, sb ) ) {
				String strCurrentProductId = sb.ToString();
				// Matching ignores letter case.
				if( 0 == String.Compare( strCurrentProductId, strProductId, true ) ) {
					bExists = true;
					break;
				}
			}

			if( bExists ) {
				// The updated version is already installed, perform Fix Install.
				string strCmdLine = string.Format( "/i \"{0}\" REINSTALL=ALL REINSTALLMODE=vomus", strPackagePath );

				// REINSTALL=ALL asks msiexec to reinstall every feature of the existing product.
				CShellInterop.ShellExecute(
					System.IntPtr.Zero, "open",
					"msiexec.exe",
					strCmdLine,
					"", CShellInterop.ShowCommands.SW_SHOW );
			} else {
				// Not installed.
				CShellInterop.ShellExecute(
					System.IntPtr.Zero, "open",
					strPackagePath,
					"",
					"", CShellInterop.ShowCommands.SW_SHOW );
			}
		}
		public void InstallPatch( string strPackagePath ) {
			CShellInterop.ShellExecute(
				System.IntPtr.Zero, "open",
				strPackagePath,
				"",
				"", CShellInterop.ShowCommands.SW_SHOW );
		}
		public void RunSetup( string strPackagePath ) {
			CShellInterop.ShellExecute(
				System.IntPtr.Zero, "open",
				strPackagePath,
				"",
				"", CShellInterop.ShowCommands.SW_SHOW );
		}
		/// <summary>
		/// Does nothing: callers get no launch and no error.
		/// </summary>
		public void InstallUnknownUpdate( string strPackagePath ) {
			// Not supported.
		}

		#endregion
	}
}
