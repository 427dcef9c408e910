/*
 * Gives PropTag the disposable pattern. Explicit disposal and finalization both call Release on
 * the native tag held in m_pTag.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace C2ExchangeMigration.MAPI.Support
{
	public partial class PropTag : IDisposable
	{
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Release();
			}
			else
			{
				this.Release();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected unsafe CPropTag* m_pTag;
	}
}
