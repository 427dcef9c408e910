/*
 * Holds a native address book through an AddrBookPtr and frees it by the dispose pattern: explicit
 * disposal releases the pointer and then disposes the wrapper, while finalization only releases
 * it.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

namespace C2ExchangeMigration.MAPI.Support
{
	public class CEmailAddressRewriter : IDisposable
	{
		/// <summary>
		/// Explicit disposal releases the address book, then disposes the AddrBookPtr. Finalization
		/// only releases, without touching the wrapper object.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.InternalCleanup(true);
				}
				finally
				{
					// Runs in a finally so the wrapper is still disposed when releasing throws.
					this.m_pAddrBook.Dispose();
				}
			}
			else
			{
				this.InternalCleanup(false);
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool bDisposing)
		{
			// Skips Release when no pointer is held; bDisposing does not change the outcome.
			if (this.m_pAddrBook.NativePointer != null)
			{
				this.m_pAddrBook.Release();
			}
		}

		public unsafe CEmailAddressRewriter(IAddrBook* p)
		{
			this.m_pAddrBook = new AddrBookPtr(p);
		}

		protected readonly AddrBookPtr m_pAddrBook;
	}
}
