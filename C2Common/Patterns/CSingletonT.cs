namespace C2Common.Patterns
{
	/// <summary>
	/// Holds the one instance of T for the whole process, made on first use.
	/// </summary>
	public class CSingletonT<T> where T : new()
	{
		private static readonly object m_lock = new object();
		private static T m_instance;
		private static bool m_bCreated;

		public static T Instance
		{
			get
			{
				lock (m_lock)
				{
					if (!m_bCreated)
					{
						m_instance = new T();
						m_bCreated = true;
					}
					return m_instance;
				}
			}
		}
	}
}
