using System;
using System.Runtime.InteropServices;
using System.Text;

namespace C2ExchangeMigration.MAPI.Support
{
	/// <summary>
	/// The functions that Module1's helpers call: allocation, errors, recipients, the tree's head
	/// node and lookup, and the property reads through MAPI; then the imports of the C runtime and
	/// Win32.
	/// </summary>
	internal partial class Module1
	{
		internal unsafe static void* @new(uint size)
		{
			return (void*)Marshal.AllocHGlobal((int)size);
		}

		internal unsafe static void delete(void* memory)
		{
			Marshal.FreeHGlobal((IntPtr)memory);
		}

		/// <summary>
		/// A failed allocation.
		/// </summary>
		internal static void efk()
		{
			throw new OutOfMemoryException("bad allocation");
		}

		/// <summary>
		/// Throws the error of the HRESULT.
		/// </summary>
		internal static void coy(int hr)
		{
			throw new COMException(string.Format("Error HRESULT 0x{0:X8}", hr), hr);
		}

		/// <summary>
		/// The allocator of MAPI buffers that efm frees with.
		/// </summary>
		internal unsafe static void* efv()
		{
			return null;
		}

		internal unsafe static void efm(void* allocator, uint buffer)
		{
			MAPISubsystem.MAPIFreeBuffer((void*)buffer);
		}

		/// <summary>
		/// Destroys a recipient: frees its address.
		/// </summary>
		internal unsafe static void cde(CRecipient* recipient)
		{
			if (recipient->m_strAddress.m_pszData != null)
			{
				delete(recipient->m_strAddress.m_pszData);
				recipient->m_strAddress.m_pszData = null;
			}
		}

		/// <summary>
		/// Copy-constructs a recipient: its own copy of the address.
		/// </summary>
		internal unsafe static void cdd(CRecipient* target, CRecipient* source)
		{
			target->m_strAddress.m_pszData = null;
			if (source->m_strAddress.m_pszData != null)
			{
				SetString(&target->m_strAddress, source->m_strAddress.m_pszData);
			}
		}

		/// <summary>
		/// Makes a tree's head node: its links point to itself, black, marked nil.
		/// </summary>
		internal unsafe static std.fd* cfw(std.fe* tree)
		{
			std.fd* head = AllocateNodes((std.fi*)null, 1u);
			*Left(head) = head;
			*Parent(head) = head;
			*Right(head) = head;
			*Color(head) = 1;
			*IsNil(head) = 1;
			return head;
		}

		/// <summary>
		/// The node of the key, or the head node when the key is not in the tree.
		/// </summary>
		internal unsafe static std.fd* ces(std.ev* tree, int* key)
		{
			std.fd* head = *(std.fd**)tree;
			std.fd* node = *Root(tree);
			while (*IsNil(node) == 0)
			{
				if (KeyLess(null, key, GetNodeKey(tree, node)))
					node = *Left(node);
				else if (KeyLess(null, GetNodeKey(tree, node), key))
					node = *Right(node);
				else
					return node;
			}
			return head;
		}

		internal unsafe static void cfz(std.fg* iterator)
		{
			*(std.fd**)iterator = null;
		}

		internal unsafe static void chn(std.fg* iterator)
		{
			*(std.fd**)iterator = null;
		}

		/// <summary>
		/// Reads a string property into the 8-bit string: a Unicode value as UTF-8, an 8-bit one as
		/// it is. Returns the HRESULT; a missing property gives MAPI_E_NOT_FOUND.
		/// </summary>
		internal unsafe static int cgf(em* prop, uint propTag, ATL.ai* result)
		{
			_SPropValue* value;
			int hr = GetPropValue(prop, propTag, &value);
			if (hr == 0)
			{
				if ((propTag & 0xFFFF) == MAPISubsystem.PT_UNICODE)
				{
					fixed (byte* pBytes = Encoding.UTF8.GetBytes(new string(value->lpszW) + "\0"))
					{
						SetString(result, pBytes);
					}
				}
				else
				{
					SetString(result, value->lpszA);
				}
				MAPISubsystem.MAPIFreeBuffer(value);
			}
			return hr;
		}

		/// <summary>
		/// Reads a named string property: its tag comes from the property set and ID.
		/// </summary>
		internal unsafe static int cha(em* prop, uint propSet, int id, ATL.ai* result, uint type)
		{
			return cgf(prop, NamedPropTag(prop, propSet, id, type), result);
		}

		/// <summary>
		/// Reads a binary property into its own copy of the data.
		/// </summary>
		internal unsafe static int cgg(em* prop, uint propTag, C2SBinary* result)
		{
			_SPropValue* value;
			int hr = GetPropValue(prop, propTag, &value);
			if (hr == 0)
			{
				result->m_cb = (int)value->cb;
				result->m_pData = (byte*)@new(value->cb);
				Buffer.MemoryCopy(value->lpb, result->m_pData, value->cb, value->cb);
				MAPISubsystem.MAPIFreeBuffer(value);
			}
			return hr;
		}

		internal unsafe static int chb(em* prop, uint propSet, int id, C2SBinary* result, uint type)
		{
			return cgg(prop, NamedPropTag(prop, propSet, id, type), result);
		}

		private unsafe static uint NamedPropTag(em* prop, uint propSet, int id, uint type)
		{
			return ((uint)IMAPIProp.GetIDsFromNames(GetMapiProp(prop), propSet, id) << 16) | (type & 0xFFFF);
		}

		/// <summary>
		/// Reads one property; a value of type PT_ERROR gives its error, and nothing to free.
		/// </summary>
		private unsafe static int GetPropValue(em* prop, uint propTag, _SPropValue** value)
		{
			int hr = IMAPIProp.GetProps(GetMapiProp(prop), propTag, value);
			if (hr >= 0 && ((*value)->ulPropTag & 0xFFFF) == MAPISubsystem.PT_ERROR)
			{
				hr = (*value)->err;
				MAPISubsystem.MAPIFreeBuffer(*value);
			}
			return hr;
		}

		/// <summary>
		/// Sets the string to its own copy of the null-terminated characters.
		/// </summary>
		internal unsafe static void SetString(ATL.ai* str, byte* psz)
		{
			int nLength = 0;
			while (psz[nLength] != 0)
				nLength++;
			str->m_pszData = (byte*)@new((uint)nLength + 1);
			Buffer.MemoryCopy(psz, str->m_pszData, nLength + 1, nLength + 1);
		}

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern byte* _mbsstr(byte* str, byte* strSearch);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern int _mbsupr_s(byte* str, uint sizeInChars);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern int _mbslwr_s(byte* str, uint sizeInChars);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern int _mbscmp(byte* string1, byte* string2);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern int _mbsicmp(byte* string1, byte* string2);

		[DllImport("kernel32.dll")]
		internal unsafe static extern int WideCharToMultiByte(uint CodePage, uint dwFlags, char* lpWideCharStr, int cchWideChar, sbyte* lpMultiByteStr, int cbMultiByte, sbyte* lpDefaultChar, int* lpUsedDefaultChar);

		[DllImport("kernel32.dll")]
		internal unsafe static extern int InterlockedDecrement(int* lpAddend);
	}
}
