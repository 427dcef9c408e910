using System.Runtime.InteropServices;

namespace C2Common.ErrorInfo
{
	/// <summary>
	/// The error report that a native call fills: the caller gives the message's room in
	/// m_nErrorInfoMessageLength; the native side writes its message inline and sets the length
	/// (0 = no error).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct ErrorInfo
	{
		public uint m_nErrorInfoMessageLength;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
		public string m_strErrorInfoMessage;
	}
}
