namespace Velnotia.Config.IAP
{
	/// <summary>
	/// The store's products; each member's [StringValue] is its product id.
	/// </summary>
	public enum IAPKeys
	{
		[StringValue("com.velnotia.game.three_thousand")]
		THREE_THOUSAND_SKU,

		[StringValue("com.velnotia.game.thirty_thousand")]
		THIRTY_THOUSAND_SKU,

		[StringValue("com.velnotia.game.thirty_five_thousand")]
		THIRTY_FIVE_THOUSAND_SKU,

		[StringValue("com.velnotia.game.eighty_five_thousand")]
		EIGHTY_FIVE_THOUSAND_SKU,

		[StringValue("com.velnotia.game.two_handreds_thousands")]
		TWO_HANDREDS_THOUSANDS_SKU,

		[StringValue("com.velnotia.game.doubler")]
		DOUBLER_SKU
	}
}
