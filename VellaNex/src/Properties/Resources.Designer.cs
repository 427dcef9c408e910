namespace VellaNex.Properties
{
	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager("VellaNex.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static string IDS_UPDATE_ABORTED_BY_USER
		{
			get { return ResourceManager.GetString("IDS_UPDATE_ABORTED_BY_USER"); }
		}
	}
}
