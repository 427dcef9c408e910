namespace NativeInterop
{
	public partial class AddrBookPtrBase
	{
		/// <summary>
		/// Holds its own reference to the address book; a null pointer is stored without counting.
		/// </summary>
		protected unsafe AddrBookPtrBase(IAddrBook* lp)
		{
			this.NativePointer = lp;
			if (lp != null)
			{
				IAddrBook.AddRef(lp);
			}
		}

		protected virtual void OnDispose()
		{
			this.Release();
		}

		/// <summary>
		/// Gives back the reference; a second call does nothing.
		/// </summary>
		public unsafe void Release()
		{
			IAddrBook* p = this.NativePointer;
			if (p != null)
			{
				this.NativePointer = null;
				IAddrBook.Release(p);
			}
		}
	}
}
