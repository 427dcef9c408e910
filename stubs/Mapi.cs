// Stand-in for MAPI, the Windows messaging subsystem (IMAPIProp, IAddrBook, IMailUser, IMAPITable,
// _SPropValue, the property read and the buffer allocation), which can't be had here. Objects live in
// unmanaged memory and count references; a message keeps its properties (tag and value) in memory and
// answers a read with the value of the type the tag asks for: 8-bit strings hold ASCII ('?' for any
// other character), Unicode strings UTF-16. A missing property is reported as MAPI does: the call
// returns MAPI_W_ERRORS_RETURNED and the value has type PT_ERROR with MAPI_E_NOT_FOUND.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static class MAPISubsystem
{
	public const int PT_ERROR = 0x000A;
	public const int PT_STRING8 = 0x001E;
	public const int PT_UNICODE = 0x001F;
	public const int PT_BINARY = 0x0102;
	public const int MAPI_E_NOT_FOUND = unchecked((int)0x8004010F);
	public const int MAPI_W_ERRORS_RETURNED = 0x00040380;

	/// <summary>
	/// References not yet given back, over all objects of the stand-in.
	/// </summary>
	public static int OutstandingReferences;

	public static unsafe int MAPIAllocateBuffer(uint cbSize, void** lppBuffer)
	{
		*lppBuffer = (void*)Marshal.AllocHGlobal((int)cbSize);
		return 0;
	}

	public static unsafe int MAPIFreeBuffer(void* lpBuffer)
	{
		Marshal.FreeHGlobal((IntPtr)lpBuffer);
		return 0;
	}
}

/// <summary>
/// A property value; the value union starts at +8, as in MAPI.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public unsafe struct _SPropValue
{
	[FieldOffset(0)] public uint ulPropTag;
	[FieldOffset(8)] public int err;
	[FieldOffset(8)] public byte* lpszA;
	[FieldOffset(8)] public char* lpszW;
	[FieldOffset(8)] public uint cb;
	[FieldOffset(16)] public byte* lpb;
}

/// <summary>
/// A MAPI object with properties (a message).
/// </summary>
public unsafe struct IMAPIProp
{
	private int m_nRefCount;
	private IntPtr m_hStore;

	private class Store
	{
		public Dictionary<int, object> Values = new Dictionary<int, object>();
		public Dictionary<KeyValuePair<uint, int>, int> Names = new Dictionary<KeyValuePair<uint, int>, int>();
	}

	public static IMAPIProp* Create()
	{
		IMAPIProp* p = (IMAPIProp*)Marshal.AllocHGlobal(sizeof(IMAPIProp));
		p->m_nRefCount = 1;
		p->m_hStore = GCHandle.ToIntPtr(GCHandle.Alloc(new Store()));
		MAPISubsystem.OutstandingReferences++;
		return p;
	}

	private static Store StoreOf(IMAPIProp* p)
	{
		return (Store)GCHandle.FromIntPtr(p->m_hStore).Target;
	}

	public static uint AddRef(IMAPIProp* p)
	{
		MAPISubsystem.OutstandingReferences++;
		return (uint)++p->m_nRefCount;
	}

	public static uint Release(IMAPIProp* p)
	{
		MAPISubsystem.OutstandingReferences--;
		int nRefCount = --p->m_nRefCount;
		if (nRefCount == 0)
		{
			GCHandle.FromIntPtr(p->m_hStore).Free();
			Marshal.FreeHGlobal((IntPtr)p);
		}
		return (uint)nRefCount;
	}

	/// <summary>
	/// Sets a property: a string or a byte array, kept under the tag's property ID.
	/// </summary>
	public static void SetProp(IMAPIProp* p, uint ulPropTag, object value)
	{
		StoreOf(p).Values[(int)(ulPropTag >> 16)] = value;
	}

	/// <summary>
	/// The property ID of a named property (set, ID), given out from 0x8000 on first use.
	/// </summary>
	public static int GetIDsFromNames(IMAPIProp* p, uint nPropSet, int nID)
	{
		Store store = StoreOf(p);
		KeyValuePair<uint, int> name = new KeyValuePair<uint, int>(nPropSet, nID);
		int nPropID;
		if (!store.Names.TryGetValue(name, out nPropID))
		{
			nPropID = 0x8000 + store.Names.Count;
			store.Names[name] = nPropID;
		}
		return nPropID;
	}

	/// <summary>
	/// Reads one property in the type its tag asks for, into a buffer the caller frees with
	/// MAPIFreeBuffer.
	/// </summary>
	public static int GetProps(IMAPIProp* p, uint ulPropTag, _SPropValue** lppPropArray)
	{
		object value;
		int nType = (int)(ulPropTag & 0xFFFF);
		StoreOf(p).Values.TryGetValue((int)(ulPropTag >> 16), out value);
		byte[] data = null;
		if (value is string && nType == MAPISubsystem.PT_UNICODE)
			data = System.Text.Encoding.Unicode.GetBytes((string)value + "\0");
		else if (value is string && nType == MAPISubsystem.PT_STRING8)
			data = System.Text.Encoding.ASCII.GetBytes((string)value + "\0");
		else if (value is byte[] && nType == MAPISubsystem.PT_BINARY)
			data = (byte[])value;

		_SPropValue* pValue;
		MAPISubsystem.MAPIAllocateBuffer((uint)(sizeof(_SPropValue) + (data == null ? 0 : data.Length)), (void**)&pValue);
		*lppPropArray = pValue;
		if (data == null)
		{
			pValue->ulPropTag = (ulPropTag & 0xFFFF0000) | MAPISubsystem.PT_ERROR;
			pValue->err = MAPISubsystem.MAPI_E_NOT_FOUND;
			return MAPISubsystem.MAPI_W_ERRORS_RETURNED;
		}
		pValue->ulPropTag = ulPropTag;
		byte* pData = (byte*)(pValue + 1);
		Marshal.Copy(data, 0, (IntPtr)pData, data.Length);
		if (nType == MAPISubsystem.PT_BINARY)
		{
			pValue->cb = (uint)data.Length;
			pValue->lpb = pData;
		}
		else
		{
			pValue->lpszA = pData;
		}
		return 0;
	}
}

/// <summary>
/// The address book.
/// </summary>
public unsafe struct IAddrBook
{
	private int m_nRefCount;

	public static IAddrBook* Create()
	{
		IAddrBook* p = (IAddrBook*)Marshal.AllocHGlobal(sizeof(IAddrBook));
		p->m_nRefCount = 1;
		MAPISubsystem.OutstandingReferences++;
		return p;
	}

	public static uint AddRef(IAddrBook* p)
	{
		MAPISubsystem.OutstandingReferences++;
		return (uint)++p->m_nRefCount;
	}

	public static uint Release(IAddrBook* p)
	{
		MAPISubsystem.OutstandingReferences--;
		int nRefCount = --p->m_nRefCount;
		if (nRefCount == 0)
			Marshal.FreeHGlobal((IntPtr)p);
		return (uint)nRefCount;
	}
}

public struct IMailUser
{
}

public struct IMAPITable
{
}
