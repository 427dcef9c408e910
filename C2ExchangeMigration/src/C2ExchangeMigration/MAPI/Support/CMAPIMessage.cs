/*
 * Wraps a native message held by a MessagePtr, reads string properties from it and releases it on
 * disposal. The GetProperty overloads here and the Subject and SenderName properties each build a
 * PropTag and pass it to the GetProperty overload that takes one. Subject and SenderName always
 * request the Unicode type.
 */
using System;
using System.Xml;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;
using System.Text;

namespace C2ExchangeMigration.MAPI.Support
{
	public partial class CMAPIMessage : IDisposable
	{
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.OnDispose();
				}
				finally
				{
					this.m_pMessage.Dispose();
				}
			}
			else
			{
				this.OnFinalize();
			}
		}

		private void OnDispose()
		{
			this.InternalCleanup(true);
		}

		private void OnFinalize()
		{
			this.InternalCleanup(false);
		}

		public string GetProperty(TagEnumStandardPropID propertyID, [MarshalAs(UnmanagedType.U1)] bool bUseUnicodeType)
		{
			return this.GetProperty(new PropTag(propertyID), bUseUnicodeType);
		}

		public string GetProperty(int nPropTag, [MarshalAs(UnmanagedType.U1)] bool bUseUnicodeType)
		{
			return this.GetProperty(new PropTag(nPropTag), bUseUnicodeType);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool bDisposing)
		{
			if (this.m_pMessage.NativePointer != null)
			{
				this.m_pMessage.Release();
			}
		}

		protected string VerifyProperty(string strProperty)
		{
			StringBuilder stringBuilder = new StringBuilder();
			char[] array = strProperty.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				if (i + 1 < array.Length && XmlConvert.IsXmlSurrogatePair(array[i + 1], array[i]))
				{
					stringBuilder.Append(array, i, 2);
					i++;
				}
				else if (XmlConvert.IsXmlChar(array[i]))
				{
					stringBuilder.Append(array[i]);
				}
				else
				{
					stringBuilder.Append(" ");
				}
			}
			return stringBuilder.ToString();
		}

		public string Subject
		{
			get
			{
				return this.GetProperty(new PropTag(TagEnumStandardPropID.PR_SUBJECT), true);
			}
		}

		public string SenderName
		{
			get
			{
				return this.GetProperty(new PropTag(TagEnumStandardPropID.PR_SENDER_NAME), true);
			}
		}

		/// <summary>
		/// Becomes false once cleanup has released the holder, because MessagePtr.Release clears
		/// its pointer.
		/// </summary>
		public unsafe bool IsValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.m_pMessage.NativePointer != null;
			}
		}

		protected readonly MessagePtr m_pMessage;
	}
}
