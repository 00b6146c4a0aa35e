namespace GameLogic
{
	/// <summary>
	/// The store's products. IAPController names them eProductKey_*, the shop RRShopController
	/// IAP_BUNDLE_* and AddOn_*: each shop name is the same value as its eProductKey_* twin.
	/// </summary>
	public static class IAPKeys
	{
		public enum ProductKeys
		{
			eProductKey_Money1 = 0,
			eProductKey_Money2,
			eProductKey_Money3,
			eProductKey_Money4,
			eProductKey_Money5,
			eProductKey_Money6,
			eProductKey_Money7,
			eProductKey_Money8,
			eProductKey_DoubleGen,
			eProductKey_QuadGen,
			eProductKey_Unlimited,
			eProductKey_Unlock_Tracks,
			eProductKey_Unlock_Car,
			eProductKey_MaxAllStats,
			eProductKey_FullVersion,

			IAP_BUNDLE_1 = eProductKey_Money1,
			IAP_BUNDLE_2 = eProductKey_Money2,
			IAP_BUNDLE_3 = eProductKey_Money3,
			IAP_BUNDLE_4 = eProductKey_Money4,
			IAP_BUNDLE_5 = eProductKey_Money5,
			IAP_BUNDLE_6 = eProductKey_Money6,
			IAP_BUNDLE_7 = eProductKey_Money7,
			IAP_BUNDLE_8 = eProductKey_Money8,
			AddOn_DoubleCash = eProductKey_DoubleGen,
			AddOn_QudruplCash = eProductKey_QuadGen,
			AddOn_UnlimitedCash = eProductKey_Unlimited,
			AddOn_UnlockTracks = eProductKey_Unlock_Tracks,
			AddOn_UnlockCars = eProductKey_Unlock_Car,
			AddOn_MaxOutStats = eProductKey_MaxAllStats,
		}
	}
}
