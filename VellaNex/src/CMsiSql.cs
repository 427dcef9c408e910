/*
 * Reads one value from an MSI package's Property table through the Windows Installer COM
 * automation interface, and returns an empty string when the property is absent.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using WindowsInstaller;
using View = WindowsInstaller.View;

namespace VellaNex {
	public class CMsiSql {
		public static string GetMsiProperty( string msiFile, string property ) {
			string strResult = "";

			// Use the Windows Installer automation interface for opening the MSI database and obtain the property value.
			Type t = Type.GetTypeFromProgID( "WindowsInstaller.Installer" );
			object o = Activator.CreateInstance( t );
			Installer wi = o as Installer;
			Database db = wi.OpenDatabase( msiFile, 0 );
			string sql = @"SELECT Value FROM Property WHERE Property=?";
			View property_view = db.OpenView( sql );
			Record param_record = wi.CreateRecord( 1 );
			// The property name binds to the single ? placeholder in the query, so it is never
			// spliced into the SQL text.
			param_record.set_StringData( 1, property );
			property_view.Execute( param_record );
			Record property_record = property_view.Fetch();
			if( null != property_record ) {
				strResult = property_record.get_StringData( 1 );
			}
			property_view.Close();
			// Releases the view and database COM objects now rather than at garbage collection.
			Marshal.ReleaseComObject( property_view );
			Marshal.ReleaseComObject( db );

			return strResult;
		}
	}
}
