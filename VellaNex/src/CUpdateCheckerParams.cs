using System;
using C2Common.LogFile;

namespace VellaNex {
	/// <summary>
	/// What the host program sets for the update checker.
	/// </summary>
	public class CUpdateCheckerParams {
		/// <summary>
		/// The address of the update web service.
		/// </summary>
		public string UpdateServiceURL { get; set; }
		/// <summary>
		/// Check at the first loop, whatever the stored next check time.
		/// </summary>
		public bool CheckUpdatesNow { get; set; }
		/// <summary>
		/// Zero: the interval comes from the update service.
		/// </summary>
		public TimeSpan UpdateCheckInterval { get; set; } = TimeSpan.Zero;
		/// <summary>
		/// No check before this time has passed since the first run.
		/// </summary>
		public TimeSpan FirstCheckInterval { get; set; } = TimeSpan.Zero;
		/// <summary>
		/// A paid update is not offered within this time after a free update was installed.
		/// </summary>
		public TimeSpan PaidAfterFreeUpdateInterval { get; set; } = TimeSpan.FromDays( 7 );
		/// <summary>
		/// The least time to the next check after an update was found.
		/// </summary>
		public TimeSpan UpdateCheckAfterUpdateFoundInterval { get; set; } = TimeSpan.FromDays( 1 );

		public void Log( C2LogFileCSVManaged<CLogEntryDefault> logFile ) {
			logFile.Log( new CLogEntryDefault().InfoMessageV( "Update service URL: {0}, check now: {1}, check interval: {2}, first check after: {3}, paid after free update: {4}, check after update found: {5}.",
				UpdateServiceURL, CheckUpdatesNow, UpdateCheckInterval, FirstCheckInterval, PaidAfterFreeUpdateInterval, UpdateCheckAfterUpdateFoundInterval ) );
		}
	}
}
