using VellaNex.WebServiceUpdate;

namespace VellaNex {
	/// <summary>
	/// The update offered to the user, as the update service described it.
	/// </summary>
	public class CUpdateDescriptor {
		public CUpdateDescriptor( CUpdateDesc desc ) {
			TargetVersion = desc.TargetVersion;
			URL = desc.UpdateUrl;
			BuyUrl = desc.BuyUrl;
			Description = desc.Description;
		}

		public string TargetVersion { get; private set; }
		public string URL { get; private set; }
		/// <summary>
		/// Set for a paid update only.
		/// </summary>
		public string BuyUrl { get; private set; }
		/// <summary>
		/// HTML; "{0}" stands for the target version.
		/// </summary>
		public string Description { get; private set; }
	}
}
