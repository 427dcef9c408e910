/*
 * Holds a raw native address book pointer that starts as null. It offers pointer-style accessors:
 * conversion to the pointer, member access through a cast to the ATL member type, and a null test.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeInterop
{
	public partial class AddrBookPtrBase : IDisposable
	{
		public unsafe IAddrBook* NativePointer;

		/// <summary>
		/// Only explicit disposal does work, through OnDispose; finalization does nothing at this
		/// level.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.OnDispose();
			}
		}

		[SpecialName]
		public unsafe IAddrBook* op_Implicit()
		{
			return this.NativePointer;
		}

		[SpecialName]
		public unsafe ATL.AddrBookMember* op_MemberSelection()
		{
			return (ATL.AddrBookMember*)this.NativePointer;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		[SpecialName]
		public unsafe bool op_LogicalNot()
		{
			return this.NativePointer == null;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected unsafe AddrBookPtrBase()
		{
			this.NativePointer = null;
		}
	}
}
