using System;
using System.Runtime.InteropServices;
using System.Text;
using Native;
using NativeInterop;

namespace C2ExchangeMigration.MAPI.Support
{
	public partial class CMAPIMessage
	{
		/// <summary>
		/// Holds its own reference to the native message.
		/// </summary>
		public unsafe CMAPIMessage(CMAPIMessageNative* pMessage)
		{
			this.m_pMessage = new MessagePtr(pMessage);
		}

		/// <summary>
		/// Reads a string property of the message, in its Unicode or 8-bit form; characters that
		/// XML can't hold become spaces. A failed read throws the error of its HRESULT.
		/// </summary>
		public unsafe string GetProperty(PropTag tag, [MarshalAs(UnmanagedType.U1)] bool bUseUnicodeType)
		{
			CPropTag propTag = *tag.NativeTag;
			propTag.m_nPropTag = (propTag.m_nPropTag & ~0xFFFF) | (bUseUnicodeType ? MAPISubsystem.PT_UNICODE : MAPISubsystem.PT_STRING8);

			ATL.ai strValue = default(ATL.ai);
			int hr = Module1.GetProp(&this.m_pMessage.NativePointer->m_message, &propTag, &strValue);
			if (hr < 0)
			{
				Module1.coy(hr);
			}
			try
			{
				int nLength = 0;
				while (strValue.m_pszData[nLength] != 0)
					nLength++;
				return this.VerifyProperty(Encoding.UTF8.GetString(strValue.m_pszData, nLength));
			}
			finally
			{
				Module1.delete(strValue.m_pszData);
			}
		}
	}
}
