/*
 * Holds a native message-collection pointer. When the constructor receives a non-null pointer, it
 * atomically increments the int at byte offset four. Release nulls the field before it passes the
 * old pointer to Utils.ReleaseUnknown.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Native;

namespace NativeInterop
{
	public class MessagesPtr : IDisposable
	{
		public unsafe void Release()
		{
			CMAPIMessagesNative* ptr = this.NativePointer;
			if (ptr != null)
			{
				this.NativePointer = null;
				Utils.ReleaseUnknown((NativeUnknown*)ptr);
			}
		}

		/// <summary>
		/// Both flags lead to Release, so finalization still drops the native pointer if Dispose
		/// was never called.
		/// </summary>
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

		public unsafe MessagesPtr(CMAPIMessagesNative* lp)
		{
			this.NativePointer = lp;
			if (lp != null)
			{
				Utils.InterlockedIncrement((int*)((byte*)lp + 4));
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		[SpecialName]
		public unsafe CMAPIMessagesNative* op_Implicit()
		{
			return this.NativePointer;
		}

		[SpecialName]
		public unsafe CMAPIMessagesNative* op_MemberSelection()
		{
			return this.NativePointer;
		}

		public unsafe CMAPIMessagesNative* NativePointer;
	}
}
