/*
 * Exception thrown to stop a whole update check when a user-facing window gives no answer; it
 * records which window stopped it and takes its message from a resource string.
 */
using System;
using VellaNex.Properties;

namespace VellaNex
{
	public class CUpdateAbortException : System.Exception
	{
		public enum EnumAbortSource
		{
			sourceNewUpdateNotificationWindow,
			sourceUpdateDownloadWindow,
		}

		private EnumAbortSource m_source = EnumAbortSource.sourceNewUpdateNotificationWindow;
		public CUpdateAbortException(EnumAbortSource source)
			: base(Resources.IDS_UPDATE_ABORTED_BY_USER)
		{
			m_source = source;
		}

		public EnumAbortSource AbortSource { get { return m_source; } }
	}
}
