/*
 * Declares the Windows Installer functions from msi.dll used to enumerate products and patches,
 * read product information, set the installer's UI level and install products or apply patches;
 * each returns the installer's status code as an int.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace C2Interop
{
	/// <summary>
	/// Imports of the Windows Installer (msi.dll).
	/// </summary>
	public static class CMsiInterop
	{
		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern int MsiEnumRelatedProducts(string lpUpgradeCode, int dwReserved, int iProductIndex, StringBuilder lpProductBuf);

		/// <summary>
		/// The native side fills lpValueBuf, so its capacity must be set beforehand; pcchValueBuf
		/// is passed by reference so that the native side can write a length back.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern int MsiGetProductInfo(string szProduct, string szProperty, StringBuilder lpValueBuf, ref int pcchValueBuf);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern int MsiEnumPatches(string szProduct, int iPatchIndex, StringBuilder lpPatchBuf, StringBuilder lpTransformsBuf, ref int pcchTransformsBuf);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern int MsiSetInternalUI(int dwUILevel, ref IntPtr phWnd);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern int MsiEnumProducts(int iProductIndex, StringBuilder lpProductBuf);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern int MsiInstallProduct(string szPackagePath, string szCommandLine);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern int MsiApplyPatch(string szPatchPackage, string szInstallPackage, int eInstallType, string szCommandLine);
	}
}
