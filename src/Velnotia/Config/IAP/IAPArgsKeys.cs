namespace Velnotia.Config.IAP
{
	/// <summary>
	/// Names of a purchase item's extra integer arguments (KeyValue.Key).
	/// </summary>
	public enum IAPArgsKeys
	{
		/// <summary>
		/// The coins and experience multiplier the doubler subscription grants.
		/// </summary>
		multiplier
	}
}
