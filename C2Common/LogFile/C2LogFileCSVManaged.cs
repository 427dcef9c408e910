using System;
using System.IO;
using System.Reflection;

namespace C2Common.LogFile
{
	/// <summary>
	/// A CSV log file: each entry is appended as one line, the entry's own ToString().
	/// </summary>
	public class C2LogFileCSVManaged<T>
	{
		private readonly object m_lock = new object();

		/// <summary>
		/// The log file; by default the program's name with ".log.csv" in the temporary folder.
		/// </summary>
		public string FilePath { get; set; } = Path.Combine(Path.GetTempPath(),
			(Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name + ".log.csv");

		public void Log(T entry, object objSource = null)
		{
			lock (m_lock)
			{
				// Readers of the log may hold it open meanwhile.
				using (FileStream fs = new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
				using (StreamWriter writer = new StreamWriter(fs))
				{
					writer.WriteLine(entry);
				}
			}
		}
	}
}
