/*
 * Holds a native folder pointer. Attaching a non-null pointer atomically increments the int four
 * bytes into the native object, and Release passes the pointer to Utils.ReleaseUnknown. Both
 * disposal paths call Release, and assignment swaps pointers through RefCountPtrAssign.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Native;

namespace NativeInterop
{
	public class FolderPtr : IDisposable
	{
		/// <summary>
		/// The field is cleared before the native release, so a second call, or a call from the
		/// other disposal path, sees null and does nothing.
		/// </summary>
		public unsafe void Release()
		{
			CMAPIFolderNative* ptr = this.NativePointer;
			if (ptr != null)
			{
				this.NativePointer = null;
				Utils.ReleaseUnknown((NativeUnknown*)ptr);
			}
		}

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

		[SpecialName]
		public unsafe CMAPIFolderNative* op_Implicit()
		{
			return this.NativePointer;
		}

		[SpecialName]
		public unsafe CMAPIFolderNative* op_MemberSelection()
		{
			return this.NativePointer;
		}

		public unsafe FolderPtr(CMAPIFolderNative* lp)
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
		public unsafe CMAPIFolderNative* op_Assign(CMAPIFolderNative* lp)
		{
			return this.RefCountPtrAssign(lp);
		}

		public unsafe FolderPtr()
		{
			this.NativePointer = null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		[SpecialName]
		public unsafe bool op_LogicalNot()
		{
			return this.NativePointer == null;
		}

		/// <summary>
		/// Increments the new pointer before it releases the old one. Because of this order,
		/// assigning the pointer already held never releases it before the increment.
		/// </summary>
		protected unsafe CMAPIFolderNative* RefCountPtrAssign(CMAPIFolderNative* lp)
		{
			if (lp != null)
			{
				Utils.InterlockedIncrement((int*)((byte*)lp + 4));
			}
			CMAPIFolderNative* ptr = this.NativePointer;
			if (ptr != null)
			{
				Utils.ReleaseUnknown((NativeUnknown*)ptr);
			}
			this.NativePointer = lp;
			return lp;
		}

		public unsafe CMAPIFolderNative* NativePointer;
	}
}
