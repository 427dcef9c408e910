/*
 * Installs downloaded update packages through Windows Installer calls made synchronously, and
 * throws on any nonzero result code. InstallProduct reads the package's ProductCode and checks it
 * against the installed products to choose between a fresh install and a reinstall. RunSetup hands
 * the file to the shell instead.
 */
using System;
using System.Text;

using C2Interop;
 
namespace VellaNex {
	public class CMsiPackageInstallerSyncImpl : IMsiPackageInstaller {
		#region IMsiPackageInstaller Members

		public void InstallProduct( string strPackagePath ) {
			// Need to reset the window to NULL, otherwise subsequent MSI function calls will fail.
			IntPtr ip = new IntPtr(0);
			CMsiInterop.MsiSetInternalUI( 5, ref ip );

			String strProductId = CMsiSql.GetMsiProperty( strPackagePath, "ProductCode" );
			bool bExists = false;

			StringBuilder sb = new StringBuilder( 1024 );
			int iIndex = 0;
			// MsiEnumProducts returns 0 while a product exists at the index, so the loop stops at
			// the end of the list or at the first case-insensitive match.
			while( 0 == CMsiInterop.MsiEnumProducts( iIndex++, sb ) ) {
				String strCurrentProductId = sb.ToString();
				if( 0 == String.Compare( strCurrentProductId, strProductId, true ) ) {
					bExists = true;
					break;
				}
			}

			string strCmdLine = "";
			if( bExists ) {
				// The updated version is already installed, perform Fix Install.
				strCmdLine = "REINSTALL=ALL REINSTALLMODE=vomus";
			}

			int res = CMsiInterop.MsiInstallProduct( strPackagePath, strCmdLine );
			if( 0 != res ) {
				throw new System.Exception( "Failed to install product" );
			}
		}
		public void InstallPatch( string strPackagePath ) {
			IntPtr ip = new IntPtr(0);
			CMsiInterop.MsiSetInternalUI( 5, ref ip );
			int nResult = CMsiInterop.MsiApplyPatch( strPackagePath, null, 0, "" );
			if( 0 != nResult ) {
				throw new System.Exception( "Failed to apply patch" );
			}
		}
		public void RunSetup( string strPackagePath ) {
			CShellInterop.ShellExecute(
				System.IntPtr.Zero, "open",
				strPackagePath,
				"",
				"", CShellInterop.ShowCommands.SW_SHOW );
		}
		/// <summary>
		/// Does nothing, so callers get no error for this kind of package.
		/// </summary>
		public void InstallUnknownUpdate( string strPackagePath ) {
			// Not supported.
		}

		#endregion
	}
}
