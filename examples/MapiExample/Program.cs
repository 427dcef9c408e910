using System;
using C2ExchangeMigration.MAPI.Support;
using Native;

namespace MapiExample
{
	/// <summary>
	/// Does the host's part: makes two messages in the MAPI stand-in, wraps each in CMAPIMessage and
	/// prints what it reads, then the references the stand-in still counts.
	/// </summary>
	internal static unsafe class Program
	{
		private const int PR_SUBJECT_W = 0x0037001F;
		private const int PR_SENDER_NAME_W = 0x0C1A001F;
		private const int PR_MESSAGE_CLASS_W = 0x001A001F;

		private static void Main()
		{
			IMAPIProp* pFirst = IMAPIProp.Create();
			IMAPIProp.SetProp(pFirst, PR_SUBJECT_W, "Quarterly report\u0007 (draft)");
			IMAPIProp.SetProp(pFirst, PR_SENDER_NAME_W, "Anna Novak");
			IMAPIProp.SetProp(pFirst, PR_MESSAGE_CLASS_W, "IPM.Note");
			IMAPIProp* pSecond = IMAPIProp.Create();
			IMAPIProp.SetProp(pSecond, PR_SUBJECT_W, "Meeting minutes");
			IMAPIProp.SetProp(pSecond, PR_MESSAGE_CLASS_W, "IPM.Note");

			Show("first message", pFirst);
			Show("second message", pSecond);
			Console.WriteLine("MAPI stand-in: {0} references not given back", MAPISubsystem.OutstandingReferences);
		}

		private static void Show(string strName, IMAPIProp* pProp)
		{
			CMAPIMessageNative* pNative = CMAPIMessageNative.Create(pProp);
			IMAPIProp.Release(pProp);			// the native message holds the MAPI message now
			CMAPIMessage message = new CMAPIMessage(pNative);
			Utils.ReleaseUnknown(&pNative->m_unknown);	// the wrapper holds the native message now

			Console.WriteLine("{0}:", strName);
			Print("  Subject", () => message.Subject);
			Print("  SenderName", () => message.SenderName);
			Print("  0x001A001E (message class, 8-bit)", () => message.GetProperty(0x001A001E, false));
			Console.WriteLine("  IsValid: {0}", message.IsValid);
			message.Dispose();
			Console.WriteLine("  IsValid after Dispose: {0}", message.IsValid);
		}

		private static void Print(string strWhat, Func<string> read)
		{
			try
			{
				Console.WriteLine("{0}: \"{1}\"", strWhat, read());
			}
			catch (Exception e)
			{
				bool bMissing = e is System.Runtime.InteropServices.COMException && ((System.Runtime.InteropServices.COMException)e).ErrorCode == MAPISubsystem.MAPI_E_NOT_FOUND;
				Console.WriteLine("{0}: error: {1}{2}", strWhat, e.Message, bMissing ? " (MAPI_E_NOT_FOUND: no such property)" : "");
			}
		}
	}
}
