// The native types of the mixed assembly, with only what the managed code reads. Offsets that the
// managed code reads at fixed places are explicit, so that they hold with 8-byte pointers too.
// Native memory is unmanaged memory (Marshal.AllocHGlobal / FreeHGlobal).
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Native
{
	/// <summary>
	/// A reference-counted native object: its kind at +0, its reference count at +4.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 8)]
	public struct NativeUnknown
	{
		public const int KindFolder = 1;
		public const int KindMessage = 2;
		public const int KindMessages = 3;

		[FieldOffset(0)] public int m_nKind;
		[FieldOffset(4)] public int m_nRefCount;
	}

	[StructLayout(LayoutKind.Explicit, Size = 8)]
	public struct CMAPIFolderNative
	{
		[FieldOffset(0)] public NativeUnknown m_unknown;
	}

	[StructLayout(LayoutKind.Explicit, Size = 8)]
	public struct CMAPIMessagesNative
	{
		[FieldOffset(0)] public NativeUnknown m_unknown;
	}

	/// <summary>
	/// A message: the MAPI message it holds a reference to, in m_message.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 20)]
	public unsafe struct CMAPIMessageNative
	{
		[FieldOffset(0)] public NativeUnknown m_unknown;
		[FieldOffset(8)] public C2ExchangeMigration.MAPI.Support.em m_message;

		/// <summary>
		/// A new message holding its own reference to the MAPI message; the caller holds the
		/// message's first reference.
		/// </summary>
		public static CMAPIMessageNative* Create(IMAPIProp* pProp)
		{
			CMAPIMessageNative* p = (CMAPIMessageNative*)Utils.CreateUnknown(NativeUnknown.KindMessage, sizeof(CMAPIMessageNative));
			IMAPIProp.AddRef(pProp);
			p->m_message.m_pProp = pProp;
			return p;
		}
	}

	public static unsafe class Utils
	{
		/// <summary>
		/// A new zeroed object of the given kind and size, with one reference.
		/// </summary>
		public static NativeUnknown* CreateUnknown(int nKind, int nSize)
		{
			NativeUnknown* p = (NativeUnknown*)Marshal.AllocHGlobal(nSize);
			for (int i = 0; i < nSize; i++)
				((byte*)p)[i] = 0;
			p->m_nKind = nKind;
			p->m_nRefCount = 1;
			return p;
		}

		public static int InterlockedIncrement(int* p)
		{
			return Interlocked.Increment(ref *p);
		}

		/// <summary>
		/// Gives back one reference; the last one destroys the object and what it holds.
		/// </summary>
		public static void ReleaseUnknown(NativeUnknown* p)
		{
			if (Interlocked.Decrement(ref p->m_nRefCount) == 0)
			{
				if (p->m_nKind == NativeUnknown.KindMessage)
				{
					IMAPIProp.Release(((CMAPIMessageNative*)p)->m_message.m_pProp);
				}
				Marshal.FreeHGlobal((IntPtr)p);
			}
		}
	}
}

namespace C2ExchangeMigration.MAPI.Support
{
	public enum TagEnumStandardPropID
	{
		PR_SUBJECT = 0x0037001E,
		PR_SENDER_NAME = 0x0C1A001E,
	}

	/// <summary>
	/// A property tag: the tag at +4, the named-property descriptor (or null) at +8.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 16)]
	public unsafe struct CPropTag
	{
		[FieldOffset(4)] public int m_nPropTag;
		[FieldOffset(8)] public SUserDefProp* m_pUserDefProp;

		/// <summary>
		/// A named property: its property set at +0, its kind at +4, its ID at +8, its type at +12.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 16)]
		public struct SUserDefProp
		{
			[FieldOffset(0)] public uint m_nPropSet;
			[FieldOffset(4)] public int m_nKind;
			[FieldOffset(8)] public int m_nID;
			[FieldOffset(12)] public short m_nType;
		}
	}

	/// <summary>
	/// A message's recipient: its address.
	/// </summary>
	public struct CRecipient
	{
		public ATL.ai m_strAddress;
	}

	/// <summary>
	/// A MAPI object held by a native object: the IMAPIProp at +4.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 12)]
	public unsafe struct em
	{
		[FieldOffset(4)] public IMAPIProp* m_pProp;
	}

	public struct fl
	{
	}

	/// <summary>
	/// A binary value: its size at +4, its data at +8.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 16)]
	public unsafe struct C2SBinary
	{
		[FieldOffset(4)] public int m_cb;
		[FieldOffset(8)] public byte* m_pData;
	}

	public struct C2SPropValue
	{
	}
}

namespace ATL
{
	/// <summary>
	/// An 8-bit string: its characters, null-terminated, at +0.
	/// </summary>
	public unsafe struct ai
	{
		public byte* m_pszData;
	}

	public struct AddrBookMember { }
	public struct en { }
	public struct er { }
	public struct es { }
	public struct et { }
	public struct eu { }
	public struct fz { }
	public struct ga { }
}

namespace std
{
	public struct _Iterator_base0 { }
	public struct el { }
	public struct eo { }
	public struct ep { }
	public struct ev { }
	public struct ew { }
	public struct ex { }
	public struct ey { }
	public struct ez { }
	public struct fb { }
	public struct fc { }
	public struct fd { }
	public struct fe { }
	public struct ff { }
	public struct fg { }
	public struct fi { }
	public struct fj { }
}

namespace Error
{
	public struct C2ExceptionText { }
}
