namespace VellaNex {
	/// <summary>
	/// Installs a downloaded update, by the kind of its package.
	/// </summary>
	public interface IMsiPackageInstaller {
		void InstallProduct( string strPackagePath );
		void InstallPatch( string strPackagePath );
		void RunSetup( string strPackagePath );
		void InstallUnknownUpdate( string strPackagePath );
	}
}
