/*
 * Raw-memory helpers for an ordered tree keyed by int, whose values pair that key with a
 * CRecipient. The file also covers multibyte string comparison and case conversion, MAPI property
 * reads and writes, and accessors for single-pointer holders. Tree nodes are 64-byte blocks: left,
 * parent and right links sit at offsets 0, 4 and 8, a color byte at 12, a nil-flag byte at 13 and
 * the stored value at 16. A value holds its int key at 0 and its CRecipient at 4, and a tree holds
 * its head-node pointer at 0 and a count at 4. Every offset assumes 4-byte pointers, so InitTree
 * must fill the head before any iterator, Find or erase helper reads it.
 */
using System;
using System.Runtime.InteropServices;

namespace C2ExchangeMigration.MAPI.Support
{
	internal partial class Module1
	{
		/// <summary>
		/// Destroys only the CRecipient half of a key/recipient pair, which starts 4 bytes in after
		/// the int key; the pair's own memory is not freed here.
		/// </summary>
		internal unsafe static void DestroyPair(std.ep* pair)
		{
			cde((CRecipient*)((nint)pair + 4));
		}
		/// <summary>
		/// True only when Compare returns 0, so it inherits Compare's handling of a null psz2.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StringEquals(ATL.ai* str1, sbyte* psz2)
		{
			return Compare(str1, psz2) == 0;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool StringNotEquals(ATL.ai* str1, sbyte* psz2)
		{
			return Compare(str1, psz2) != 0;
		}
		/// <summary>
		/// The holder's first 4 bytes are the wrapped interface pointer; GetPointer reads it, while
		/// GetAddressOf returns the holder itself so a callee can write a new pointer into it.
		/// </summary>
		internal unsafe static ATL.es* GetPointer(ATL.er* ptr)
		{
			return *(ATL.es**)ptr;
		}
		internal unsafe static IMailUser** GetAddressOf(ATL.et* ptr)
		{
			return (IMailUser**)ptr;
		}
		/// <summary>
		/// A holder counts as empty when its stored pointer word is zero, which is the state
		/// InitNull leaves it in.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool IsNull(ATL.et* ptr)
		{
			return *(int*)ptr == 0;
		}
		internal unsafe static ATL.en* InitNull(ATL.en* ptr)
		{
			*(int*)ptr = 0;
			return ptr;
		}
		internal unsafe static IMAPITable* GetPointer(ATL.eu* ptr)
		{
			return *(IMAPITable**)ptr;
		}
		internal unsafe static IMAPITable** GetAddressOf(ATL.eu* ptr)
		{
			return (IMAPITable**)ptr;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool IsNull(ATL.eu* ptr)
		{
			return *(int*)ptr == 0;
		}
		/// <summary>
		/// Zeroes the head pointer and the count, then stores the head node that cfw builds for
		/// this tree in the first field; the other InitTree overloads follow the same steps.
		/// </summary>
		internal unsafe static std.eo* InitTree(std.eo* tree)
		{
			*(int*)tree = 0;
			*(int*)((nint)tree + 4) = 0;
			*(std.fd**)tree = cfw((std.fe*)tree);
			return tree;
		}
		/// <summary>
		/// Copies the tree's head-node pointer into the iterator, so the result points at the
		/// sentinel head rather than at a stored element.
		/// </summary>
		internal unsafe static std.ew* GetHeadIterator(std.ev* tree, std.ew* result)
		{
			*(int*)result = *(int*)tree;
			return result;
		}
		/// <summary>
		/// A node's value starts 16 bytes in, after the three links and the two flag bytes.
		/// </summary>
		internal unsafe static std.ex* IteratorDereference(std.ew* iterator)
		{
			return (std.ex*)(*(byte**)iterator + 16);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool IteratorEquals(std.el* left, std.el* right)
		{
			return *(int*)left == *(int*)right;
		}
		internal unsafe static void DeleteHead(std.ey* tree)
		{
			delete(*(void**)tree);
		}
		internal unsafe static void DeleteHead(std.ez* tree)
		{
			delete(*(void**)tree);
		}
		/// <summary>
		/// Returns a pointer into pszBlock at the first match of pszMatch, using multibyte-aware
		/// matching through _mbsstr.
		/// </summary>
		internal unsafe static sbyte* FindSubstring(sbyte* pszBlock, sbyte* pszMatch)
		{
			return (sbyte*)_mbsstr((byte*)pszBlock, (byte*)pszMatch);
		}
		/// <summary>
		/// Converts psz in place to upper case and picks its result from the _mbsupr_s status. With
		/// status 0 or 80, psz is returned as is. Status 12 calls coy with two codes, and status 22
		/// or 34 with one, before returning psz. Any other status calls coy and returns null, so
		/// callers must allow for a null result.
		/// </summary>
		internal unsafe static sbyte* UpperCase(sbyte* psz, uint size)
		{
			switch (_mbsupr_s((byte*)psz, size))
			{
				case 0:
				case 80:
					{
						return psz;
					}

				case 12:
					{
						coy(-2147024882);
						coy(-2147024809);
						return psz;
					}

				case 22:
				case 34:
					{
						coy(-2147024809);
						return psz;
					}

				default:
					{
						coy(-2147467259);
						return null;
					}
			}
		}
		internal unsafe static ATL.eu* InitNull(ATL.eu* ptr)
		{
			*(int*)ptr = 0;
			return ptr;
		}
		internal unsafe static std.ev* InitTree(std.ev* tree, std.fb* comparator, std.fc* allocator)
		{
			*(int*)tree = 0;
			*(int*)((nint)tree + 4) = 0;
			*(std.fd**)tree = cfw((std.fe*)tree);
			return tree;
		}
		/// <summary>
		/// Stores the node that ces finds for key in the iterator and returns that iterator, so the
		/// call can be chained.
		/// </summary>
		internal unsafe static std.ew* Find(std.ev* tree, std.ew* result, int* key)
		{
			*(std.fd**)result = ces(tree, key);
			return result;
		}
		internal unsafe static int* GetNodeKey(std.ev* tree, std.fd* node)
		{
			return (int*)((nint)node + 16);
		}
		internal unsafe static std.fb* GetComparator(std.ey* tree, std.fb* comparator)
		{
			return comparator;
		}
		internal unsafe static std.fc* AllocatorOf(std.fc* allocator)
		{
			return allocator;
		}
		internal unsafe static void DeleteHead(std.fe* tree)
		{
			delete(*(void**)tree);
		}
		internal unsafe static std.ew* InitIterator(std.ew* iterator, std.fd* node, std.ff* list)
		{
			*(std.fd**)iterator = node;
			return iterator;
		}
		internal unsafe static std.ex* IteratorArrow(std.ew* iterator)
		{
			return (std.ex*)(*(byte**)iterator + 16);
		}
		internal unsafe static std.fd* GetNode(std.fg* iterator)
		{
			return *(std.fd**)iterator;
		}
		internal unsafe static std.ex* ValueAddress(std.ex* value)
		{
			return value;
		}
		/// <summary>
		/// The key is the value's first int, so the value pointer itself serves as the key pointer.
		/// </summary>
		internal unsafe static int* KeyOfValue(std.ev* tree, std.ex* value)
		{
			return (int*)value;
		}
		internal unsafe static std.ey* InitTree(std.ey* tree, std.fb* comparator, std.fc* allocator)
		{
			*(int*)tree = 0;
			*(int*)((nint)tree + 4) = 0;
			*(std.fd**)tree = cfw((std.fe*)tree);
			return tree;
		}
		internal unsafe static void FreeNode(std.fe* tree, std.fd* node)
		{
			delete(node);
		}
		internal unsafe static std.ex* NodeValue(std.fd* node)
		{
			return (std.ex*)((nint)node + 16);
		}
		internal unsafe static std.el* InitIterator(std.el* iterator, std.fd* node, std.ff* list)
		{
			*(std.fd**)iterator = node;
			return iterator;
		}
		internal unsafe static std.ex* IteratorDereference(std.el* iterator)
		{
			return (std.ex*)(*(byte**)iterator + 16);
		}
		/// <summary>
		/// The head node's left, parent and right fields (offsets 0, 4, 8) are returned as
		/// Leftmost, Root and Rightmost, each as the address of the field so it can be updated in
		/// place.
		/// </summary>
		internal unsafe static std.fd** Leftmost(std.ev* tree)
		{
			return *(std.fd***)tree;
		}
		internal unsafe static std.fd** Root(std.ev* tree)
		{
			return (std.fd**)(*(byte**)tree + 4);
		}
		internal unsafe static std.ez* InitTree(std.ez* tree, std.fc* allocator)
		{
			*(int*)tree = 0;
			*(int*)((nint)tree + 4) = 0;
			*(std.fd**)tree = cfw((std.fe*)tree);
			return tree;
		}
		internal unsafe static std.fi* GetNodeAllocator(std.fe* tree, std.fi* allocator)
		{
			return allocator;
		}
		internal unsafe static void DeallocateNodes(std.fi* allocator, std.fd* nodes, uint count)
		{
			delete(nodes);
		}
		/// <summary>
		/// Returns the address of the nil-flag byte; a non-zero byte there marks the sentinel head
		/// that ends every walk.
		/// </summary>
		internal unsafe static sbyte* IsNil(std.fd* node)
		{
			return (sbyte*)((nint)node + 13);
		}
		internal unsafe static std.fd** Left(std.fd* node)
		{
			return (std.fd**)node;
		}
		internal unsafe static std.fd** Parent(std.fd* node)
		{
			return (std.fd**)((nint)node + 4);
		}
		internal unsafe static std.fd** Right(std.fd* node)
		{
			return (std.fd**)((nint)node + 8);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool IteratorNotEquals(std.el* left, std.el* right)
		{
			return *(int*)left != *(int*)right;
		}
		internal unsafe static std.fg* InitIterator(std.fg* iterator, std.fd* node, std.ff* list)
		{
			*(std.fd**)iterator = node;
			return iterator;
		}
		/// <summary>
		/// Frees a whole subtree by recursing into each node's right child, then moving to its left
		/// child, so recursion depth follows right links only while the left spine is walked in the
		/// loop. For each freed node, the CRecipient at value offset 4 (node offset 20) is
		/// destroyed before the node's memory is released. The loop stops as soon as it reaches a
		/// node whose nil byte at offset 13 is set, and a nil rootNode does nothing at all.
		/// </summary>
		internal unsafe static void EraseSubtree(std.ev* tree, std.fd* rootNode)
		{
			std.fd* node = rootNode;
			if (*(sbyte*)((nint)rootNode + 13) == 0)
			{
				do
				{
					EraseSubtree(tree, *(std.fd**)((nint)node + 8));
					// The left link has to be read before rootNode is deleted, because the node's
					// memory is invalid after delete.
					node = *(std.fd**)node;
					std.fd* value = (std.fd*)((nint)rootNode + 16);
					cde((CRecipient*)((nint)value + 4));
					delete(rootNode);
					rootNode = node;
				} while (*(sbyte*)((nint)node + 13) == 0);
			}
		}
		internal unsafe static std.fd** Rightmost(std.ev* tree)
		{
			return (std.fd**)(*(byte**)tree + 8);
		}
		internal unsafe static std.fe* InitTree(std.fe* tree, std.fc* allocator)
		{
			*(int*)tree = 0;
			*(int*)((nint)tree + 4) = 0;
			*(std.fd**)tree = cfw(tree);
			return tree;
		}
		internal unsafe static std.fi* AllocatorOf(std.fi* allocator)
		{
			return allocator;
		}
		internal unsafe static void DeallocateNodes(std.fj* allocator, std.fd* nodes, uint count)
		{
			delete(nodes);
		}
		internal unsafe static sbyte* Color(std.fd* node)
		{
			return (sbyte*)((nint)node + 12);
		}
		/// <summary>
		/// Both ClearIterator and ResetIterator hand the iterator to a helper (cfz or chn) and
		/// return it for chaining.
		/// </summary>
		internal unsafe static std.el* ClearIterator(std.el* iterator)
		{
			cfz((std.fg*)iterator);
			return iterator;
		}
		internal unsafe static std.fj* AllocatorOf(std.fj* allocator)
		{
			return allocator;
		}
		/// <summary>
		/// Zeroes both 4-byte fields of the list.
		/// </summary>
		internal unsafe static std.ff* InitList(std.ff* list)
		{
			*(int*)list = 0;
			*(int*)((nint)list + 4) = 0;
			return list;
		}
		internal unsafe static std.fd* AllocateNodes(std.fi* allocator, uint count)
		{
			void* memory = null;
			if (count != 0)
			{
				if (67108863u >= count)
				{
					memory = @new(count * 64u);
				}
				if (memory == null)
				{
					efk();
					return null;
				}
			}
			return (std.fd*)memory;
		}
		internal unsafe static std.fd* AllocateNodes(std.fj* allocator, uint count)
		{
			void* memory = null;
			if (count != 0)
			{
				if (67108863u >= count)
				{
					memory = @new(count * 64u);
				}
				if (memory == null)
				{
					efk();
					return null;
				}
			}
			return (std.fd*)memory;
		}
		/// <summary>
		/// If the tag carries a user-defined property descriptor (pointer at tag offset 8), cha is
		/// called with the descriptor's int at 0, int at 8 and short at 12. Otherwise, cgf is
		/// called with the plain property tag at offset 4. The result is written to the given
		/// string.
		/// </summary>
		internal unsafe static int GetProp(em* prop, CPropTag* tag, ATL.ai* result)
		{
			CPropTag.SUserDefProp* userDefProp = *(CPropTag.SUserDefProp**)((nint)tag + 8);
			if (userDefProp != null)
			{
				if (*(int*)((nint)userDefProp + 4) != 0)
				{
					return cha(prop, (uint)(*(int*)userDefProp), *(int*)((nint)userDefProp + 8), result, (uint)(*(short*)((nint)userDefProp + 12)));
				}
				return cha(prop, (uint)(*(int*)userDefProp), *(int*)((nint)userDefProp + 8), result, (uint)(*(short*)((nint)userDefProp + 12)));
			}
			int propTag = *(int*)((nint)tag + 4);
			return cgf(prop, (uint)propTag, result);
		}
		/// <summary>
		/// Same dispatch as the string overload, using chb or cgg to fill a C2SBinary instead.
		/// </summary>
		internal unsafe static int GetProp(em* prop, CPropTag* tag, C2SBinary* result)
		{
			CPropTag.SUserDefProp* userDefProp = *(CPropTag.SUserDefProp**)((nint)tag + 8);
			if (userDefProp != null)
			{
				if (*(int*)((nint)userDefProp + 4) != 0)
				{
					return chb(prop, (uint)(*(int*)userDefProp), *(int*)((nint)userDefProp + 8), result, (uint)(*(short*)((nint)userDefProp + 12)));
				}
				return chb(prop, (uint)(*(int*)userDefProp), *(int*)((nint)userDefProp + 8), result, (uint)(*(short*)((nint)userDefProp + 12)));
			}
			int propTag = *(int*)((nint)tag + 4);
			return cgg(prop, (uint)propTag, result);
		}
		internal unsafe static std.ex* ForwardValue(std.ex* value)
		{
			return value;
		}
		internal unsafe static int* ValueKey(std.ex* value)
		{
			return (int*)value;
		}
		internal unsafe static std.fd** ForwardNodePointer(std.fd** value)
		{
			return value;
		}
		/// <summary>
		/// Link slots hold only a raw node pointer, so destroying one has nothing to release.
		/// </summary>
		internal unsafe static void Destroy(std.fi* allocator, std.fd** target)
		{
		}
		internal unsafe static void Destroy(std.fi* allocator, std.ex* target)
		{
			cde((CRecipient*)((nint)target + 4));
		}
		/// <summary>
		/// Copies the node pointer from source into target when target is non-null. The
		/// two-argument delete called in finally is the empty placement form, so a failed copy
		/// releases nothing.
		/// </summary>
		internal unsafe static void Construct(std.fi* allocator, std.fd** target, std.fd** source)
		{
			std.fd** memory = target;
			bool constructed = false;
			try
			{
				if (target != null)
				{
					*(int*)target = *(int*)source;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete(memory, target);
				}
			}
		}
		internal unsafe static std.fd* AllocateNodes(uint count, std.fd* hint)
		{
			void* memory = null;
			if (count != 0)
			{
				if (67108863u >= count)
				{
					memory = @new(count * 64u);
				}
				if (memory == null)
				{
					efk();
					return null;
				}
			}
			return (std.fd*)memory;
		}
		internal unsafe static IMAPIProp* GetMapiProp(fl* prop)
		{
			return *(IMAPIProp**)((nint)prop + 4);
		}
		internal unsafe static CRecipient* ForwardRecipient(CRecipient* recipient)
		{
			return recipient;
		}
		/// <summary>
		/// Builds a pair in place: the key is copied into the first int, then cdd constructs the
		/// CRecipient at offset 4 from recipient.
		/// </summary>
		internal unsafe static std.ep* ConstructPair(std.ep* pair, int* key, CRecipient* recipient, void** unused)
		{
			*(int*)pair = *key;
			cdd((CRecipient*)((nint)pair + 4), recipient);
			return pair;
		}
		internal unsafe static std.ep* ConstructPair(std.ep* pair, std.ep* right, void** unused)
		{
			*(int*)pair = *(int*)right;
			cdd((CRecipient*)((nint)pair + 4), (CRecipient*)((nint)right + 4));
			return pair;
		}
		internal unsafe static std.ep* ForwardPair(std.ep* pair)
		{
			return pair;
		}
		internal unsafe static void DestroyLink(std.fj* allocator, std.fd** target)
		{
		}
		internal unsafe static void DestroyValue(std.fj* allocator, std.ex* target)
		{
			cde((CRecipient*)((nint)target + 4));
		}
		internal unsafe static std.fd** MoveNodePointer(std.fd** value)
		{
			return value;
		}
		internal unsafe static void ConstructLink(std.fj* allocator, std.fd** target, std.fd** source)
		{
			std.fd** memory = target;
			bool constructed = false;
			try
			{
				if (target != null)
				{
					*(int*)target = *(int*)source;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete(memory, target);
				}
			}
		}
		internal unsafe static void DestroyNode(std.ev* tree, std.fd* node)
		{
			std.fd* value = (std.fd*)((nint)node + 16);
			cde((CRecipient*)((nint)value + 4));
			delete(node);
		}
		internal unsafe static void FreeNode(std.ez* tree, std.fd* node)
		{
			delete(node);
		}
		internal unsafe static std.ew* ResetIterator(std.ew* iterator)
		{
			chn((std.fg*)iterator);
			return iterator;
		}
		internal unsafe static std.el* ResetIterator(std.el* iterator)
		{
			chn((std.fg*)iterator);
			return iterator;
		}
		internal unsafe static CRecipient* MoveRecipient(CRecipient* recipient)
		{
			return recipient;
		}
		/// <summary>
		/// Element construction copies the int key and then copy-builds the CRecipient at offset 4
		/// through cdd. The same pattern is used by ConstructElement, the fj Construct overload and
		/// CopyConstructValue.
		/// </summary>
		internal unsafe static void Construct(std.fi* allocator, std.ex* target, std.ep* source)
		{
			std.ex* memory = target;
			bool constructed = false;
			try
			{
				if (target != null)
				{
					*(int*)target = *(int*)source;
					cdd((CRecipient*)((nint)target + 4), (CRecipient*)((nint)source + 4));
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete(memory, target);
				}
			}
		}
		internal unsafe static std.ex* MoveValue(std.ex* value)
		{
			return value;
		}
		internal unsafe static std.ew* ForwardIterator(std.ew* iterator)
		{
			return iterator;
		}
		internal unsafe static void Destroy(std.fj* allocator, std.fd** target)
		{
		}
		internal unsafe static void Destroy(std.fj* allocator, std.ex* target)
		{
			cde((CRecipient*)((nint)target + 4));
		}
		internal unsafe static void Construct(std.fj* allocator, std.fd** target, std.fd** source)
		{
			std.fd** memory = target;
			bool constructed = false;
			try
			{
				if (target != null)
				{
					*(int*)target = *(int*)source;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete(memory, target);
				}
			}
		}
		/// <summary>
		/// Always destroys the CRecipient; the value's memory is freed as well only when bit 0 of
		/// flags is set. For example, flags 1 destroys and frees it, while flags 0 only destroys
		/// the recipient.
		/// </summary>
		internal unsafe static void* DeletingDestructor(std.ex* value, uint flags)
		{
			cde((CRecipient*)((nint)value + 4));
			if ((flags & 1u) != 0)
			{
				delete(value);
			}
			return value;
		}
		internal unsafe static void DestructValue(std.ex* value)
		{
			cde((CRecipient*)((nint)value + 4));
		}
		/// <summary>
		/// The same 67108863 limit that AllocateNodes enforces before multiplying by the 64-byte
		/// node size.
		/// </summary>
		internal unsafe static uint MaxSize(std.ev* tree)
		{
			return 67108863u;
		}
		internal unsafe static uint MaxSize(std.fi* allocator)
		{
			return 67108863u;
		}
		internal unsafe static uint MaxSizeOf(std.fj* allocator)
		{
			return 67108863u;
		}
		internal unsafe static uint MaxSize(std.fj* allocator)
		{
			return 67108863u;
		}
		internal unsafe static void ConstructElement(std.fj* allocator, std.ex* target, std.ep* source)
		{
			std.ex* memory = target;
			bool constructed = false;
			try
			{
				if (target != null)
				{
					*(int*)target = *(int*)source;
					cdd((CRecipient*)((nint)target + 4), (CRecipient*)((nint)source + 4));
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete(memory, target);
				}
			}
		}
		internal unsafe static std.fd* ConstructNode(std.ev* tree, std.fd* node, std.ex* unused)
		{
			return node;
		}
		internal unsafe static std.ew* MoveIterator(std.ew* iterator)
		{
			return iterator;
		}
		internal unsafe static void Construct(std.fj* allocator, std.ex* target, std.ep* source)
		{
			std.ex* memory = target;
			bool constructed = false;
			try
			{
				if (target != null)
				{
					*(int*)target = *(int*)source;
					cdd((CRecipient*)((nint)target + 4), (CRecipient*)((nint)source + 4));
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete(memory, target);
				}
			}
		}
		internal unsafe static std.ex* CopyConstructValue(std.ex* value, std.ep* right, void** unused)
		{
			*(int*)value = *(int*)right;
			cdd((CRecipient*)((nint)value + 4), (CRecipient*)((nint)right + 4));
			return value;
		}
		internal unsafe static void delete(void* memory, void* place)
		{
		}
		internal unsafe static void* @new(uint size, void* place)
		{
			return place;
		}
		/// <summary>
		/// Copies the two ints at offsets 4 and 8 of the binary into offsets 8 and 12 of the
		/// property value, then always returns 0. Only the pointer word is copied, not the bytes it
		/// points to, so the binary's buffer must outlive the property value.
		/// </summary>
		internal unsafe static int SetBinaryValue(C2SBinary* value, _SPropValue* sPropValue)
		{
			*(int*)((nint)sPropValue + 8) = *(int*)((nint)value + 4);
			*(int*)((nint)sPropValue + 12) = *(int*)((nint)value + 8);
			return 0;
		}
		/// <summary>
		/// Stores the string's buffer pointer (its first field) at offset 8 of the property value,
		/// so the prop value shares the string's buffer. It always returns 0.
		/// </summary>
		internal unsafe static int SetStringValue(ATL.ai* strValue, _SPropValue* sPropValue)
		{
			*(int*)((nint)sPropValue + 8) = *(int*)strValue;
			return 0;
		}
		internal unsafe static bool* ForwardBool(bool* value)
		{
			return value;
		}
		internal unsafe static int* ForwardInt(int* value)
		{
			return value;
		}
		/// <summary>
		/// With a length of -1, WideCharToMultiByte counts the terminating null, so 1 is
		/// subtracted; a three-character string reports 4 and yields 3. A failed conversion returns
		/// 0, which yields -1.
		/// </summary>
		internal unsafe static int GetMultiByteLength(char* pszSource)
		{
			return WideCharToMultiByte(3u, 0u, pszSource, -1, null, 0, null, null) - 1;
		}
		internal unsafe static _SPropValue* GetPropValue(C2SPropValue* propValue)
		{
			return *(_SPropValue**)((nint)propValue + 4);
		}
		internal unsafe static _SPropValue** GetPropValueAddress(C2SPropValue* propValue)
		{
			return (_SPropValue**)((nint)propValue + 4);
		}
		/// <summary>
		/// Frees the buffer held at offset 4 through efm, using the value returned by efv, and then
		/// zeroes the field. A second call therefore finds 0 and does nothing.
		/// </summary>
		internal unsafe static void FreePropValue(C2SPropValue* propValue)
		{
			uint buffer = (uint)(*(int*)((nint)propValue + 4));
			if (buffer != 0)
			{
				efm(efv(), buffer);
				*(int*)((nint)propValue + 4) = 0;
			}
		}
		internal unsafe static IMAPIProp* GetMapiProp(em* prop)
		{
			return *(IMAPIProp**)((nint)prop + 4);
		}
		internal unsafe static int* MoveInt(int* value)
		{
			return value;
		}
		internal unsafe static CPropTag.SUserDefProp* GetUserDefProp(CPropTag* tag)
		{
			return *(CPropTag.SUserDefProp**)((nint)tag + 8);
		}
		internal unsafe static void AdoptIterator(std._Iterator_base0* iterator, void* parent)
		{
		}
		internal unsafe static sbyte* ForwardChar(sbyte* value)
		{
			return value;
		}
		internal unsafe static void SwapChars(sbyte* left, sbyte* right)
		{
			sbyte temp = *left;
			*left = *right;
			*right = temp;
		}
		/// <summary>
		/// Atomically decrements *p and returns the value after the decrement.
		/// </summary>
		internal unsafe static int Decrement(int* p)
		{
			return InterlockedDecrement(p);
		}
		/// <summary>
		/// Converts str in place to upper case. Unlike UpperCase, it returns nothing, and every
		/// failing status from _mbsupr_s ends with a coy call using the same final code.
		/// </summary>
		internal unsafe static void MakeUpper(byte* str, uint sizeInChars)
		{
			switch (_mbsupr_s(str, sizeInChars))
			{
				case 0:
				case 80:
					{
					}
					break;

				case 12:
					{
						coy(-2147024882);
						coy(-2147024809);
						coy(-2147467259);
					}
					break;

				case 22:
				case 34:
					{
						coy(-2147024809);
						coy(-2147467259);
					}
					break;

				default:
					{
						coy(-2147467259);
					}
					break;
			}
		}
		/// <summary>
		/// Orders tree keys as plain signed ints in ascending order; the comparator argument is not
		/// consulted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe static bool KeyLess(std.fb* comparator, int* left, int* right)
		{
			return *left < *right;
		}
		internal unsafe static int Compare(sbyte* pszA, sbyte* pszB)
		{
			return _mbscmp((byte*)pszA, (byte*)pszB);
		}
		/// <summary>
		/// A null psz calls coy before the comparison; the string side is read through its first
		/// field, its buffer pointer.
		/// </summary>
		internal unsafe static int Compare(ATL.ai* str, sbyte* psz)
		{
			if (psz == null)
			{
				coy(-2147467259);
			}
			return _mbscmp(*(byte**)str, (byte*)psz);
		}
		/// <summary>
		/// Returns 1 for any non-null pointer, even one pointing to an empty string, and 0 for
		/// null.
		/// </summary>
		internal unsafe static int HasText(sbyte* psz, uint nMaxLength)
		{
			return psz == null ? 0 : 1;
		}
		internal unsafe static int CompareNoCase(sbyte* pszA, sbyte* pszB)
		{
			return _mbsicmp((byte*)pszA, (byte*)pszB);
		}
		/// <summary>
		/// Case-insensitive counterpart of Compare, through _mbsicmp, with the same null check on
		/// psz.
		/// </summary>
		internal unsafe static int CompareNoCase(ATL.ai* str, sbyte* psz)
		{
			if (psz == null)
			{
				coy(-2147467259);
			}
			return _mbsicmp(*(byte**)str, (byte*)psz);
		}
		internal unsafe static ATL.et* InitNull(ATL.et* ptr)
		{
			*(int*)ptr = 0;
			return ptr;
		}
		internal unsafe static ATL.fz* InitNull(ATL.fz* ptr)
		{
			*(int*)ptr = 0;
			return ptr;
		}
		internal unsafe static ATL.ga* InitNull(ATL.ga* ptr)
		{
			*(int*)ptr = 0;
			return ptr;
		}

		/// <summary>
		/// Reads the plain property tag at offset 4 of the tag; GetProp uses this field only when
		/// no user-defined descriptor is present.
		/// </summary>
		internal unsafe static int GetPropTagValue(CPropTag* tag)
		{
			return *(int*)((nint)tag + 4);
		}

		/// <summary>
		/// Returns 4 whatever text is passed.
		/// </summary>
		internal unsafe static int GetErrorTextSize(Error.C2ExceptionText* text)
		{
			return 4;
		}
		/// <summary>
		/// Lower-case counterpart of MakeUpper, using _mbslwr_s, with the same coy calls for each
		/// status group.
		/// </summary>
		internal unsafe static void MakeLower(byte* str, uint sizeInChars)
		{
			switch (_mbslwr_s(str, sizeInChars))
			{
				case 0:
				case 80:
					{
					}
					break;

				case 12:
					{
						coy(-2147024882);
						coy(-2147024809);
						coy(-2147467259);
					}
					break;

				case 22:
				case 34:
					{
						coy(-2147024809);
						coy(-2147467259);
					}
					break;

				default:
					{
						coy(-2147467259);
					}
					break;
			}
		}
	}
}
