using System;

namespace C2Common.LogFile
{
	/// <summary>
	/// One log entry: its time, level and message, written as one CSV line.
	/// </summary>
	public class CLogEntryDefault
	{
		public DateTime Time { get; private set; } = DateTime.Now;
		public string Level { get; private set; } = "Info";
		public string Message { get; private set; } = "";

		public CLogEntryDefault InfoMessage(string strMessage)
		{
			return Set("Info", strMessage);
		}

		public CLogEntryDefault InfoMessageV(string strFormat, params object[] args)
		{
			return Set("Info", string.Format(strFormat, args));
		}

		public CLogEntryDefault ErrorMessage(string strMessage)
		{
			return Set("Error", strMessage);
		}

		public CLogEntryDefault ErrorMessageV(string strFormat, params object[] args)
		{
			return Set("Error", string.Format(strFormat, args));
		}

		public CLogEntryDefault Exception(Exception e)
		{
			return Exception(e, null, false);
		}

		/// <summary>
		/// An error entry for the exception, after the given text, with its stack trace if asked.
		/// </summary>
		public CLogEntryDefault Exception(Exception e, string strMessage, bool bStackTrace)
		{
			string strText = (strMessage == null ? "" : strMessage + " ") + e.GetType().Name + ": " + e.Message;
			return Set("Error", bStackTrace ? strText + " " + e.StackTrace : strText);
		}

		/// <summary>
		/// The CSV line: time, level, message; quotes inside a field are doubled.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0:yyyy-MM-dd HH:mm:ss},{1},\"{2}\"", Time, Level, Message.Replace("\"", "\"\""));
		}

		private CLogEntryDefault Set(string strLevel, string strMessage)
		{
			Time = DateTime.Now;
			Level = strLevel;
			Message = strMessage;
			return this;
		}
	}
}
