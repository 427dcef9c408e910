/*
 * Wraps a native address book pointer in a disposable object. The constructor hands the pointer to
 * an AddrBookPtr holder, NativeObject returns the raw pointer from it, and disposal releases it
 * through that holder.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

namespace C2ExchangeMigration.MAPI.Support
{
	public class CMAPIAddrBook : IDisposable
	{
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Explicit disposal runs InternalCleanup and then disposes the holder, even if cleanup
			// throws; finalization runs only InternalCleanup.
			if (disposing)
			{
				try
				{
					this.OnDispose();
				}
				finally
				{
					this.m_pAddrBook.Dispose();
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

		public unsafe IAddrBook* NativeObject()
		{
			return this.m_pAddrBook.NativePointer;
		}

		protected unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool bDisposing)
		{
			if (this.m_pAddrBook.NativePointer != null)
			{
				this.m_pAddrBook.Release();
			}
		}

		public unsafe CMAPIAddrBook(IAddrBook* p)
		{
			this.m_pAddrBook = new AddrBookPtr(p);
		}

		protected readonly AddrBookPtr m_pAddrBook;
	}
}
