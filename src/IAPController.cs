/*
 * Grants the rewards for completed in-app purchases. The store plugin's purchase event calls
 * purchaseSuccessful, which checks the product id against each product key from the plugin
 * database in a fixed order. The first handler whose key matches changes the shared player profile
 * in GameManager.Instance, may show a popup, and raises purchaseItemDoneEvent with the product id.
 * HandleIAPHouseAd sends a sku through the same path as a normal purchase, so its popup is shown.
 */
using System;
using UnityEngine;
using RRPlugin;
using RRMediation;
using GameLogic;

public class IAPController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it is only usable once the component has woken; if several instances exist,
	/// the last to wake replaces the earlier ones.
	/// </summary>
	public static IAPController INSTANCE;

	/// <summary>
	/// Raised once per granted product with the purchased product id, after the reward is applied
	/// and any popup is shown; handlers null-check it because it may have no subscribers.
	/// </summary>
	public static event Action<string> purchaseItemDoneEvent;

    private void Awake()
    {
		INSTANCE = this;
    }

    private void Start()
    {
    	// Subscribing in Start rather than Awake means INSTANCE is already set when the first
    	// purchase callback can arrive.
    	RRIAP.OnProductPurchasedEvent += purchaseSuccessful;
    }

    /// <summary>
    /// Cash granted by each money bundle, paired with keys Money1 to Money8 in purchaseSuccessful;
    /// BUNDLE2_CASH, for example, adds 21000 to the player's money.
    /// </summary>
    private static int BUNDLE1_CASH = 10000;
    private static int BUNDLE2_CASH = 21000;
	private static int BUNDLE3_CASH = 33000;
	private static int BUNDLE4_CASH = 46000;
	private static int BUNDLE5_CASH = 65000;
	private static int BUNDLE6_CASH = 150000;
	private static int BUNDLE7_CASH = 360000;
	private static int BUNDLE8_CASH = 600000;

    private void HandleIAPHouseAd(string sku)
    {
        purchaseSuccessful(sku, 1, RRPlugin.ePurchaseSuccessReason.eSuccessReasonNormal);
    }

    void ShowPurchasedPopup(int amount)
    {
        UISoundController.GetInstance().PlaySoundById(UISound.POPUP_APPEAR);
        // "N0" formats the amount with group separators and no decimals, so 21000 shows as
        // "21,000" in a culture that uses commas.
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_purchased"), string.Format(Language.Get("text_amount_added"), amount.ToString("N0")));
    }

    /// <summary>
    /// Each Try method returns false without side effects when the id does not match, and true once
    /// it has applied its reward, so the caller can stop at the first match.
    /// </summary>
    bool TryAddCash(string productIdentifier, string bundleName, int bundleCash, bool showPopup)
    {
    	// Both sides are lower-cased, so an id that differs from the key only in letter case still
    	// matches.
    	if(productIdentifier.ToLower() == bundleName.ToLower())
        {
            // Money is added to the current balance, so buying the same bundle twice adds its cash
            // twice.
            GameManager.Instance.Player.Money += bundleCash;
            if(showPopup)
                ShowPurchasedPopup(bundleCash);

            if( purchaseItemDoneEvent != null )
                purchaseItemDoneEvent(productIdentifier);
            return true;
        }
        return false;
    }

    bool TryDoubleGen(string productIdentifier, string bundleName, bool showPopup)
    {
    	if(productIdentifier.ToLower() == bundleName.ToLower())
        {
            GameManager.Instance.Player.DoubleGen = true;
        	// The flag is set on the profile first and then written out with PlayerPrefsExt.Save.
        	PlayerPrefsExt.Save();
        	if(showPopup)
            	PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_purchased"), Language.Get("popup_item_doublecash_text"));

            if( purchaseItemDoneEvent != null )
                purchaseItemDoneEvent(productIdentifier);
            return true;
        }
        return false;
    }

    bool TryQuadGen(string productIdentifier, string bundleName, bool showPopup)
    {
    	if(productIdentifier.ToLower() == bundleName.ToLower())
        {
            GameManager.Instance.Player.QuadGen = true;
        	PlayerPrefsExt.Save();
        	if(showPopup)
            	PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_purchased"), Language.Get("popup_item_quadcash_text"));

            if( purchaseItemDoneEvent != null )
                purchaseItemDoneEvent(productIdentifier);
            return true;
        }
        return false;
    }

    bool TryUnlimited(string productIdentifier, string bundleName, bool showPopup)
    {
    	if(productIdentifier.ToLower() == bundleName.ToLower())
        {
            GameManager.Instance.Player.UnlimitedCash = true;
            // Besides setting the flag, the balance is overwritten with CONST.MAX_CASH_LIMIT
            // rather than increased.
            GameManager.Instance.Player.Money = CONST.MAX_CASH_LIMIT;
        	PlayerPrefsExt.Save();
        	if(showPopup)
            	PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_purchased"), Language.Get("popup_item_unlimitedcash_text"));

            if( purchaseItemDoneEvent != null )
                purchaseItemDoneEvent(productIdentifier);
            return true;
        }
        return false;
    }

    bool TryUnlockTrack(string productIdentifier, string bundleName, bool showPopup)
    {
    	if(productIdentifier.ToLower() == bundleName.ToLower())
        {
        	// The flag is recorded and every track index from 0 up to TRACKS.GetNbTracks() is also
        	// unlocked one by one; SaveProfile then writes the profile before PlayerPrefsExt.Save.
        	GameManager.Instance.Player.UnlockAllTracks = true;

        	// unlocks all the tracks effectively
        	for(int t = 0, nbTracks = TRACKS.GetNbTracks(); t < nbTracks; t++)
        	{
	    		TRACKS.UnlockTrack(t);
        	}

        	GameManager.Instance.Player.SaveProfile();
        	PlayerPrefsExt.Save();
        	if(showPopup)
            	PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_purchased"), Language.Get("popup_item_unlocktracks_text"));

            if( purchaseItemDoneEvent != null )
                purchaseItemDoneEvent(productIdentifier);
            return true;
        }
        return false;
    }

    bool TryUnlockCar(string productIdentifier, string bundleName, bool showPopup)
    {
    	if(productIdentifier.ToLower() == bundleName.ToLower())
        {
        	GameManager.Instance.Player.UnlockAllCars = true;

        	// unlocks all the cars effectively
        	for(int c = 0; c < (int)eCarType.total; c++)
        	{
	    		CAR_SPECS.UnlockCar(c);
        	}

        	GameManager.Instance.Player.SaveProfile();
        	PlayerPrefsExt.Save();
        	if(showPopup)
            	PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_purchased"), Language.Get("popup_item_unlockcars_text"));

            if( purchaseItemDoneEvent != null )
                purchaseItemDoneEvent(productIdentifier);
            return true;
        }
        return false;
    }

    bool TryMaxStats(string productIdentifier, string bundleName, bool showPopup)
    {
    	if(productIdentifier.ToLower() == bundleName.ToLower())
        {
        	// For every car, each upgrade is marked fully unlocked and each of its stages
        	// purchased, so there are eCarType.total × eUpgrade.qty × eUpgradeStage.qty stage
        	// calls before the profile is saved.
        	GameManager.Instance.Player.MaxAllStats = true;

        	// unlocks all the car upgrades, unlocks and purchases all the upgrades
        	for(int c = 0; c < (int)eCarType.total; c++)
        	{
        		for(int u = 0; u < (int)eUpgrade.qty; u++)
        		{
	        		GameManager.Instance.Player.SetUpgradeAllUnlocked((eCarType)c, (eUpgrade)u, true);
        	
	        		for(int s = 0; s < (int)eUpgradeStage.qty; s++)
	        		{
		        		GameManager.Instance.Player.SetUpgradeStagePurchased((eCarType)c, (eUpgrade)u, (eUpgradeStage)s);
	        		}
	        	}
        	}

        	GameManager.Instance.Player.SaveProfile();
        	PlayerPrefsExt.Save();
        	if(showPopup)
            	PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_purchased"), Language.Get("popup_item_maxout_text"));

            if( purchaseItemDoneEvent != null )
                purchaseItemDoneEvent(productIdentifier);
            return true;
        }
        return false;
    }

    bool TryUpgrade(string productIdentifier, string bundleName, bool showPopup)
    {
    	if(productIdentifier.ToLower() == bundleName.ToLower())
        {
        	// Both the stored setting and the runtime CONST.APP_TYPE are set to full;
        	// GameManager.Initialize copies GAME_SETTINGS.AppType into CONST.APP_TYPE at startup
        	// only when it is still lite.
        	GAME_SETTINGS.AppType = eAppType.full;
            CONST.APP_TYPE = eAppType.full;
			PlayerPrefsExt.Save();

            // The mediation full-version flag is set and the banner ad is closed only when a
            // mediation controller is implemented.
            if (RRPlugins.GetInstance().MediationController.IsImplemented())
            {
                RRMediationController.IsFullVersion = true;
                RRPlugins.GetInstance().MediationController.CloseBannerAd();
            }

			if(showPopup)
				PopUpController.INSTANCE.ShowUpgradePopup();

            if( purchaseItemDoneEvent != null )
                purchaseItemDoneEvent(productIdentifier);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called by the store plugin and by HandleIAPHouseAd; quantity is not read, so each call
    /// grants its reward once.
    /// </summary>
    public void purchaseSuccessful(string productIdentifier, int quantity, RRPlugin.ePurchaseSuccessReason aPurchaseSuccessReason)
    {
        Debug.Log("purchased product: "+productIdentifier);

        // Only a normal success shows a popup; any other reason grants the same reward silently.
        bool showPopup = aPurchaseSuccessReason == ePurchaseSuccessReason.eSuccessReasonNormal ? true : false;

        // Because each check returns on a match, later product definitions are only looked up when
        // the earlier ones did not match; an id matching no key grants nothing and raises no
        // event.
        if(TryAddCash(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Money1).ProductKey,
        				BUNDLE1_CASH,		showPopup))		return;

        if(TryAddCash(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Money2).ProductKey,
        				BUNDLE2_CASH,		showPopup))		return;

        if(TryAddCash(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Money3).ProductKey,
        				BUNDLE3_CASH,		showPopup))		return;

        if(TryAddCash(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Money4).ProductKey,
        				BUNDLE4_CASH,		showPopup))		return;

        if(TryAddCash(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Money5).ProductKey,
        				BUNDLE5_CASH,		showPopup))		return;

        if(TryAddCash(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Money6).ProductKey,
        				BUNDLE6_CASH,		showPopup))		return;

        if(TryAddCash(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Money7).ProductKey,
        				BUNDLE7_CASH,		showPopup))		return;

        if(TryAddCash(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Money8).ProductKey,
        				BUNDLE8_CASH,		showPopup))		return;

        if(TryDoubleGen(productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_DoubleGen).ProductKey,
        				showPopup))		return;

        if(TryQuadGen(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_QuadGen).ProductKey,
        				showPopup))		return;

        if(TryUnlimited(productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Unlimited).ProductKey,
        				showPopup))		return;

        if(TryUnlockTrack(productIdentifier,RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Unlock_Tracks).ProductKey,
        				showPopup))		return;

        if(TryUnlockCar(productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_Unlock_Car).ProductKey,
        				showPopup))		return;

        if(TryMaxStats(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_MaxAllStats).ProductKey,
        				showPopup))		return;

        if(TryUpgrade(	productIdentifier,	RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.eProductKey_FullVersion).ProductKey,
        				showPopup))		return;
    }
}
