namespace C2ExchangeMigrationQuickTour.Properties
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
					resourceMan = new System.Resources.ResourceManager(
						"C2ExchangeMigrationQuickTour.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// The program's icon (a blank placeholder).
		/// </summary>
		internal static System.Drawing.Icon Program_Icon
		{
			get { return (System.Drawing.Icon)ResourceManager.GetObject("Program_Icon"); }
		}
	}
}
