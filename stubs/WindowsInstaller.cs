// Stand-in declarations of the Windows Installer automation interfaces (the COM type library
// "WindowsInstaller"), only the members that VellaNex.CMsiSql calls. There is no COM under Mono:
// Type.GetTypeFromProgID("WindowsInstaller.Installer") throws there, so nothing implements them.
namespace WindowsInstaller
{
	public interface Installer
	{
		Database OpenDatabase(string DatabasePath, object OpenMode);
		Record CreateRecord(int Count);
	}

	public interface Database
	{
		View OpenView(string Sql);
	}

	public interface View
	{
		void Execute(Record Params);
		Record Fetch();
		void Close();
	}

	public interface Record
	{
		string get_StringData(int Field);
		void set_StringData(int Field, string Value);
	}
}
