/*
 * Tests the MAPI wrappers: string property reads, the references that pointer holders and wrappers
 * take and give back, node allocation limits, and plain versus named property reads.
 * MAPISubsystem.OutstandingReferences is compared before and after to show that references are
 * returned.
 */
using System;
using System.Runtime.InteropServices;
using C2ExchangeMigration.MAPI.Support;
using Native;
using NativeInterop;
using Xunit;

namespace Tests
{
	public unsafe class MapiTests
	{
		/// <summary>
		/// PR_SUBJECT with the PT_UNICODE type in its low 16 bits.
		/// </summary>
		private const int PR_SUBJECT_W = 0x0037001F;

		/// <summary>
		/// A native message over a new MAPI message with the given subject; the caller holds its
		/// one reference.
		/// </summary>
		private static CMAPIMessageNative* NewMessage(string strSubject)
		{
			IMAPIProp* pProp = IMAPIProp.Create();
			IMAPIProp.SetProp(pProp, PR_SUBJECT_W, strSubject);
			CMAPIMessageNative* pNative = CMAPIMessageNative.Create(pProp);
			// CMAPIMessageNative.Create took its own reference, so the native message is left as
			// the MAPI object's only owner.
			IMAPIProp.Release(pProp);
			return pNative;
		}

		[Fact]
		public void MessageReadsItsTextProperties()
		{
			int nOutstanding = MAPISubsystem.OutstandingReferences;
			// The control characters are expected to come back as spaces, and the emoji to survive
			// only in the Unicode read.
			CMAPIMessageNative* pNative = NewMessage("Grüße\u0007\u0001 Mail \U0001F600");
			CMAPIMessage message = new CMAPIMessage(pNative);
			Utils.ReleaseUnknown(&pNative->m_unknown);

			Assert.Equal("Grüße   Mail \U0001F600", message.Subject);
			// The 8-bit form is expected to have '?' for each non-ASCII UTF-16 unit, so the emoji
			// gives two.
			Assert.Equal("Gr??e   Mail ??", message.GetProperty(TagEnumStandardPropID.PR_SUBJECT, false));
			// GetProperty overwrites the tag's type bits, so the 8-bit tag read with Unicode asked
			// still gives the Unicode form.
			Assert.Equal("Grüße   Mail \U0001F600", message.GetProperty(0x0037001E, true));
			COMException missing = Assert.Throws<COMException>(() => message.SenderName);
			Assert.Equal(MAPISubsystem.MAPI_E_NOT_FOUND, missing.ErrorCode);

			Assert.True(message.IsValid);
			message.Dispose();
			Assert.False(message.IsValid);
			// Dispose gave back the last reference, which releases the MAPI object, so the count
			// is back where it began.
			Assert.Equal(nOutstanding, MAPISubsystem.OutstandingReferences);
		}

		[Fact]
		public void PointerHoldersTakeOneReferenceAndGiveItBackOnce()
		{
			CMAPIMessageNative* pMessage = NewMessage("s");
			MessagePtr messagePtr = new MessagePtr(pMessage);
			Assert.Equal(2, pMessage->m_unknown.m_nRefCount);
			messagePtr.Release();
			// Release already gave the reference back, so Dispose must not give it again and the
			// count stays at 1.
			messagePtr.Dispose();
			Assert.Equal(1, pMessage->m_unknown.m_nRefCount);
			Utils.ReleaseUnknown(&pMessage->m_unknown);

			NativeUnknown* pMessages = Utils.CreateUnknown(NativeUnknown.KindMessages, sizeof(CMAPIMessagesNative));
			MessagesPtr messagesPtr = new MessagesPtr((CMAPIMessagesNative*)pMessages);
			messagesPtr.Dispose();
			messagesPtr.Release();
			Assert.Equal(1, pMessages->m_nRefCount);

			NativeUnknown* pFolder = Utils.CreateUnknown(NativeUnknown.KindFolder, sizeof(CMAPIFolderNative));
			FolderPtr folderPtr = new FolderPtr((CMAPIFolderNative*)pFolder);
			// Assigning the pointer already held must not take a second reference, so the count
			// stays at 2.
			folderPtr.op_Assign((CMAPIFolderNative*)pFolder);
			Assert.Equal(2, pFolder->m_nRefCount);
			folderPtr.op_Assign(null);
			Assert.True(folderPtr.op_LogicalNot());
			folderPtr.Dispose();
			Assert.Equal(1, pFolder->m_nRefCount);
			Utils.ReleaseUnknown(pFolder);
			Utils.ReleaseUnknown(pMessages);

			int nOutstanding = MAPISubsystem.OutstandingReferences;
			IAddrBook* pAddrBook = IAddrBook.Create();
			AddrBookPtr addrBookPtr = new AddrBookPtr(pAddrBook);
			Assert.Equal(nOutstanding + 2, MAPISubsystem.OutstandingReferences);
			addrBookPtr.Dispose();
			addrBookPtr.Release();
			Assert.Equal(nOutstanding + 1, MAPISubsystem.OutstandingReferences);
			IAddrBook.Release(pAddrBook);
		}

		[Fact]
		public void WrappersReleaseWhatTheyHoldOnDispose()
		{
			int nOutstanding = MAPISubsystem.OutstandingReferences;
			IAddrBook* pAddrBook = IAddrBook.Create();
			CMAPIAddrBook addrBook = new CMAPIAddrBook(pAddrBook);
			CEmailAddressRewriter rewriter = new CEmailAddressRewriter(pAddrBook);
			Assert.True(addrBook.NativeObject() == pAddrBook);
			addrBook.Dispose();
			rewriter.Dispose();
			// Both wrappers gave back what they took, so only Create's reference remains.
			Assert.Equal(nOutstanding + 1, MAPISubsystem.OutstandingReferences);
			IAddrBook.Release(pAddrBook);

			NativeUnknown* pMessages = Utils.CreateUnknown(NativeUnknown.KindMessages, sizeof(CMAPIMessagesNative));
			new CMAPIMessages((CMAPIMessagesNative*)pMessages).Dispose();
			Assert.Equal(1, pMessages->m_nRefCount);
			Utils.ReleaseUnknown(pMessages);

			PropTag tag = new PropTag(PR_SUBJECT_W);
			Assert.Equal(PR_SUBJECT_W, Module1.GetPropTagValue(tag.NativeTag));
			tag.Dispose();
			// Dispose frees the native tag and clears the pointer, so the second Dispose does
			// nothing.
			Assert.True(tag.NativeTag == null);
			tag.Dispose();
		}

		[Fact]
		public void AllocateNodesLimits()
		{
			Assert.True(Module1.AllocateNodes((std.fi*)null, 0u) == null);
			std.fd* pNodes = Module1.AllocateNodes((std.fi*)null, 2u);
			Assert.True(pNodes != null);
			Module1.delete(pNodes);
			// One past MaxSize is expected to throw OutOfMemoryException instead of allocating.
			Assert.Throws<OutOfMemoryException>(() => { Module1.AllocateNodes((std.fj*)null, Module1.MaxSize((std.fj*)null) + 1u); });
		}

		[Fact]
		public void GetPropReadsPlainAndNamedProperties()
		{
			CMAPIMessageNative* pNative = NewMessage("plain");
			IMAPIProp* pProp = pNative->m_message.m_pProp;
			int nNamedID = IMAPIProp.GetIDsFromNames(pProp, 3u, 0x8501);
			// The named value is stored with its type bits zero; the read builds its tag from the
			// descriptor's ID and PT_UNICODE.
			IMAPIProp.SetProp(pProp, (uint)nNamedID << 16, "named");

			CPropTag plain = new CPropTag { m_nPropTag = PR_SUBJECT_W };
			CPropTag.SUserDefProp userDefProp = new CPropTag.SUserDefProp { m_nPropSet = 3u, m_nID = 0x8501, m_nType = MAPISubsystem.PT_UNICODE };
			// This tag also carries PR_SUBJECT_W, so reading "named" shows that the descriptor is
			// used in place of m_nPropTag.
			CPropTag named = new CPropTag { m_nPropTag = PR_SUBJECT_W, m_pUserDefProp = &userDefProp };

			Assert.Equal("plain", Read(&pNative->m_message, &plain));
			Assert.Equal("named", Read(&pNative->m_message, &named));
			Utils.ReleaseUnknown(&pNative->m_unknown);
		}

		private static string Read(em* prop, CPropTag* tag)
		{
			ATL.ai str;
			// GetProp returns 0 on success and leaves an 8-bit copy for the caller to free with
			// Module1.delete.
			Assert.Equal(0, Module1.GetProp(prop, tag, &str));
			string strValue = Marshal.PtrToStringAnsi((IntPtr)str.m_pszData);
			Module1.delete(str.m_pszData);
			return strValue;
		}
	}
}
