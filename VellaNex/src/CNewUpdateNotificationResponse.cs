/*
 * Result of the update notification, holding the user's action and, for remind-me-later, how long
 * to wait before notifying again; neither value changes after construction.
 */
using System;

namespace VellaNex {
	public class CNewUpdateNotificationResponse {
		#region Member variables

		/// <summary>
		/// When the action is "RemindMeLater" this is the elapsed time when the user should be
		/// notified of an update the next time.
		/// </summary>
		private TimeSpan m_spanRemindMeAfter = TimeSpan.FromHours( 1.0d );

		/// <summary>
		/// Specifies the action of the user.
		/// </summary>
		protected EnumActionTakenByClient m_action;

		#endregion

		/// <summary>
		/// Leaves the remind span at its one-hour default, so passing actionRemindMeLater here
		/// gives a one-hour delay.
		/// </summary>
		public CNewUpdateNotificationResponse( EnumActionTakenByClient action ) {
			m_action = action;
		}

		/// <summary>
		/// Always records actionRemindMeLater; the span is whatever the caller gives, with no check
		/// for zero or negative values.
		/// </summary>
		public CNewUpdateNotificationResponse( TimeSpan spanRemindMeAfter ) {
			m_action = EnumActionTakenByClient.actionRemindMeLater;
			m_spanRemindMeAfter = spanRemindMeAfter;
		}

		#region Properties

		/// <summary>
		/// The handler starts with actionErrorsOccured and replaces it only for the choices it
		/// recognises.
		/// </summary>
		public EnumActionTakenByClient Action { get { return m_action; } }
		/// <summary>
		/// When the action is "RemindMeLater" this is the elapsed time when the user should be
		/// notified of an update the next time.
		/// </summary>
		public TimeSpan SpanRemindMeAfter { get { return m_spanRemindMeAfter; } }
		
		#endregion
		#region Enum EnumActionTakenByClient

		/// <summary>
		/// Possible actions taken by the user after a new version detection.
		/// </summary>
		public enum EnumActionTakenByClient {
			/// <summary>
			/// The user wishes to download and install the update.
			/// </summary>
			actionInstallUpdates,

			/// <summary>
			/// The user wishes to receive a notification later.
			/// </summary>
			actionRemindMeLater,

			/// <summary>
			/// The user wishes to skip the update.
			/// </summary>
			actionSkipThisUpdate,

			/// <summary>
			/// The user wishes to purchase.
			/// </summary>
			actionBuyUpdate,

			/// <summary>
			/// There was an error processing the request.
			/// </summary>
			actionErrorsOccured
		}

		#endregion
	}
}
