/*
 * Downloads a URL to a local file on a worker thread and reports its progress through events.
 * Proceed starts ThreadFunction, which raises EventBegin with the total size and then
 * EventProgress after every read. It then raises EventOnFinished, or EventOnError with the
 * exception message on failure. Abort stops the worker and closes the response stream it shares
 * with it. All events run on the worker thread, not on the caller's thread.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;

using C2Interop;
using C2WinUI.Dialogs;
using C2Common;
using C2Common.LogFile;

namespace VellaNex {
	/// <summary>
	/// A multi-threaded file downloader, can be canceled and can report
	/// progress.
	/// </summary>
	internal class CFileDownloader {
		#region Events
		public event System.Action<long> EventBegin;
		public event Function<long, long, bool> EventProgress;
		public event System.EventHandler EventOnFinished;
		public event Action<string> EventOnError;
		#endregion

		#region Private properties

		private byte[] m_receiveBuffer = new byte[16384];
		#endregion

		#region Protected properties
		protected string m_strSourceFileUrl;
		protected string m_strTargetFilePath;
		/// <summary>The size of downloaded data</summary>
		private long m_iDownloaded;
		/// <summary>The total size of the download</summary>
		private long m_iTotalLength;

		private Thread m_thread;
		/// <summary>
		/// Set inside ThreadFunction; Abort closes it to break a Read that is blocking on the
		/// network.
		/// </summary>
		private Stream m_streamSocket; // To be able to 'disconnect'.
		#endregion
		#region Public methods

		public CFileDownloader( string strFileUrl, string strTargetFilePath )
		{
			m_strSourceFileUrl = strFileUrl;
			m_strTargetFilePath = strTargetFilePath;
		}
		/// <summary>
		/// Starts the file download.
		/// </summary>
		public void Proceed() {
			m_thread = new Thread( new ThreadStart( ThreadFunction ) );
			m_thread.Start();
		}
		/// <summary>
		/// Cancels the downloading.
		/// </summary>
		public void Abort() {
			if( m_thread != null ) {
				// Abort the thread, immediately.
				m_thread.Abort();

				// Closing the response stream makes a Read that is blocked in the network call
				// return or fail, so the worker can stop; errors from closing are ignored.
				if( m_thread.IsAlive && m_streamSocket != null ) {
					// Break the socket connection.
					try {
						m_streamSocket.ReadTimeout = 1;
						m_streamSocket.Close();
					} catch {}
				}
			}
		}
		#endregion
		#region Thread method
		/// <summary>
		/// Downloads the file with a 16 Kb of receive buffer. Reports the progress in the
		/// EventProgress event. After the download is complete the EventOnFinished is raised.
		/// The downloader can be canceled by calling the Abort() method.
		/// </summary>
		protected void ThreadFunction() {
			try {
				m_iDownloaded = 0;
				m_iTotalLength = 0;

				// Delete the original file if it exists
				File.Delete( m_strTargetFilePath );

				HttpWebRequest request = (HttpWebRequest)WebRequest.Create( m_strSourceFileUrl );
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();

				using ( m_streamSocket = response.GetResponseStream() ) {
					// CreateNew throws if the file exists, which is why the target is deleted
					// first; File.Delete does nothing when no file is there.
					using ( FileStream fsOut = new FileStream( m_strTargetFilePath, FileMode.CreateNew ) ) {
						// ContentLength is -1 when the server sends no length, and that value is
						// passed on as the total.
						m_iTotalLength = response.ContentLength;

						// Send EventBegin if available.
						if( null != EventBegin ) {
							EventBegin( m_iTotalLength );
						}

						int count;
						do {
							// Read returns 0 only at the end of the stream, and that last pass
							// writes nothing and reports the final count again; for example, a
							// 40000-byte file reports 16384, 32768, 40000 and 40000.
							count = m_streamSocket.Read( m_receiveBuffer, 0, m_receiveBuffer.Length );
							m_iDownloaded += count;

							fsOut.Write( m_receiveBuffer, 0, count );

							if( null != EventProgress ) {
								EventProgress( m_iDownloaded, m_iTotalLength );
							}
						}
						while( count > 0 );

						// Close the output file.
						fsOut.Close();
					}

					if( EventOnFinished != null ) {
						EventOnFinished( null, null );
					}
				}
			} catch( System.Threading.ThreadAbortException ) {
			}
			catch( System.Exception ex ) {
				if( EventOnError != null ) {
					EventOnError( ex.Message );
				}
			}
		}
		#endregion

		public string DownloadedFilePath { get { return m_strTargetFilePath; } }
		/// <summary>The total size of the file being downloaded.</summary>
		public long FileSize { get { return m_iTotalLength; } }
	}
}
