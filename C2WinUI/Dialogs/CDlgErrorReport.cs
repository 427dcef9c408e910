using System;
using System.Windows.Forms;

namespace C2WinUI.Dialogs
{
	/// <summary>
	/// Reports an error to the user: the message and the exception.
	/// </summary>
	public static class CDlgErrorReport
	{
		public static void Show(Exception ex)
		{
			Show(ex.Message, ex, "Error", null);
		}

		public static void Show(string strMessage, Exception ex, string strTitle, IWin32Window owner)
		{
			string strText = strMessage == ex.Message ? strMessage : strMessage + "\r\n\r\n" + ex.Message;
			MessageBox.Show(owner, strText + "\r\n\r\n(" + ex.GetType().FullName + ")", strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
