/*
 * Adds disposal to AddrBookPtrBase. Either disposal path calls Release and then passes the same
 * flag to the base Dispose, which still runs if Release throws.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace NativeInterop
{
	public class AddrBookPtr : AddrBookPtrBase
	{
		public unsafe AddrBookPtr(IAddrBook* lp) : base(lp)
		{
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.Release();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					this.Release();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
