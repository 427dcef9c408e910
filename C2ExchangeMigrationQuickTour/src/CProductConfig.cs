namespace C2ExchangeMigration.Common.Configuration
{
	/// <summary>
	/// The product's fixed configuration.
	/// </summary>
	public static class CProductConfig
	{
		public const string ProductName = "CalneLia Exchange Migration";
	}
}
