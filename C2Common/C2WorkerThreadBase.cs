using System.Threading;

namespace C2Common
{
	/// <summary>
	/// A worker thread: OnThreadStart, then OnThreadLoop at once and again after each sleep of the
	/// given time until it returns false or Stop() is called, then OnThreadExit.
	/// </summary>
	public abstract class C2WorkerThreadBase
	{
		private readonly int m_iSleepTime;
		private readonly ManualResetEvent m_eventStop = new ManualResetEvent(false);
		private readonly ManualResetEvent m_eventKilled = new ManualResetEvent(false);
		private Thread m_thread;

		protected C2WorkerThreadBase(int iSleepTime)
		{
			m_iSleepTime = iSleepTime;
		}

		public void Start(ApartmentState apartment = ApartmentState.Unknown)
		{
			Start(0, apartment);
		}

		/// <summary>
		/// Starts the thread; its first loop runs after the given wait.
		/// </summary>
		public void Start(int iWaitMiliseconds, ApartmentState apartment = ApartmentState.Unknown)
		{
			m_eventStop.Reset();
			m_eventKilled.Reset();
			m_thread = new Thread(() => ThreadFunction(iWaitMiliseconds));
			m_thread.IsBackground = true;
			if (apartment != ApartmentState.Unknown)
			{
				m_thread.SetApartmentState(apartment);
			}
			m_thread.Start();
		}

		/// <summary>
		/// Asks the thread to end after its current loop.
		/// </summary>
		public void Stop()
		{
			m_eventStop.Set();
		}

		/// <summary>
		/// Waits until the thread has ended; false when it still runs after the given time.
		/// </summary>
		public bool WaitForKilledEvent(int iMiliseconds)
		{
			return m_eventKilled.WaitOne(iMiliseconds);
		}

		protected virtual void OnThreadStart()
		{
		}

		protected abstract bool OnThreadLoop();

		protected virtual void OnThreadExit()
		{
		}

		private void ThreadFunction(int iWaitMiliseconds)
		{
			try
			{
				OnThreadStart();
				if (!m_eventStop.WaitOne(iWaitMiliseconds))
				{
					while (OnThreadLoop() && !m_eventStop.WaitOne(m_iSleepTime))
					{
					}
				}
				OnThreadExit();
			}
			finally
			{
				m_eventKilled.Set();
			}
		}
	}
}
