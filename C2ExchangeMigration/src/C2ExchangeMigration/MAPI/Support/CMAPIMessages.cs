/*
 * Owns a native message collection through a MessagesPtr holder. Explicit disposal runs
 * InternalCleanup, which releases the holder's pointer, and then disposes the holder even if
 * cleanup throws. Finalization runs only InternalCleanup.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

namespace C2ExchangeMigration.MAPI.Support
{
	public class CMAPIMessages : IDisposable
	{
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.OnDispose();
				}
				finally
				{
					this.m_pMessages.Dispose();
				}
			}
			else
			{
				this.OnFinalize();
			}
		}

		private void OnDispose()
		{
			this.InternalCleanup(true);
		}

		private void OnFinalize()
		{
			this.InternalCleanup(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool bDisposing)
		{
			// Release clears the holder's pointer, so a second cleanup finds null and does
			// nothing.
			if (this.m_pMessages.NativePointer != null)
			{
				this.m_pMessages.Release();
			}
		}

		public unsafe CMAPIMessages(Native.CMAPIMessagesNative* p)
		{
			this.m_pMessages = new MessagesPtr(p);
		}

		protected readonly MessagesPtr m_pMessages;
	}
}
