/*
 * Runs the shop screen, where the player buys cash bundles and permanent add-ons through the IAP
 * plugin or earns cash from rewarded video and offer-wall ads. Initialize finds the cash and item
 * panels and wires every button to a handler by method name. It then builds the gamepad navigation
 * graph, opens the cash tab and grays what the player already owns. Each purchase handler stores
 * the product in m_lastSelected and either shows a confirm popup or confirms at once.
 * OnPurchaseConfirm locks input, arms a timeout and sends the request. The IAP done, fail and
 * cancel events, hooked in OnEnableImpl and unhooked in OnDisableImpl, each end in EndPurchase,
 * which unlocks input and regrays buttons.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using GameLogic;

using RRPlugin;
using RRMediation;

/// <summary>
/// UI screen on top of UIBase; every GameObject and text field below stays null until Initialize
/// runs ConfigProfile and ConfigButtons, so no handler should touch them earlier.
/// </summary>
public class RRShopController : UIBase
{
	/// <summary>
	/// Tab currently shown; NONE is the zero value currentShopState starts with, so the first
	/// SyncShopState(CASH) call sees a change and activates the panels.
	/// </summary>
	public enum eShopState
	{
		NONE = 0,
		CASH,
		ITEM
	}
	
	
	GameObject m_cashPanel;
	GameObject m_itemPanel;
	GameObject m_backGO;
	GameObject m_continueGO;
	int m_itemIndex = 0;	
	/// <summary>
	/// Product picked by the most recent OnPackageN or OnItemN handler; OnPurchaseConfirm,
	/// ProcessPurchase and purchaseFailed all read it, so it must be set before any of them runs.
	/// </summary>
	IAPKeys.ProductKeys m_lastSelected;
	/// <summary>
	/// Set by purchaseSuccessful; ConfigProfile plays the cash-gain sound only while this is true.
	/// </summary>
	bool m_playSound = false;
	
	/// <summary>
	/// Compared in SyncShopState to skip panel switching when the tab is unchanged, and read by
	/// SyncTabs and OnChangeNavigation.
	/// </summary>
	eShopState currentShopState;
		
	/// <summary>
	/// Used by InitialSimulation: the back button starts this many local units left of x = 0 and
	/// slides back over simulationTime seconds.
	/// </summary>
	float xOffSet = 20f;
	float simulationTime = 1f;

	/// <summary>
	/// Holds the player's Money, not experience, formatted with "N0", e.g. 1234567 shows as
	/// 1,234,567 with the current culture's group separator.
	/// </summary>
	SpriteText expText;
	SpriteText nameText;
	/// <summary>
	/// The two tab toggles; SyncTabs null-checks them because OnGamePadClose can call it on its
	/// own.
	/// </summary>
	UIStateToggleBtn cashBtn;
	UIStateToggleBtn itemBtn;
	/// <summary>
	/// Each panel has a plain description and a "FreeEXP" variant; SyncShopState shows exactly one
	/// of the pair for the active panel.
	/// </summary>
	GameObject cashDescText;
	GameObject cashDescTextExp;
	GameObject itemDescText;
	GameObject itemDescTextExp;


	/// <summary>
	/// Button that opens the reward popup; SyncShopState only ever deactivates it, when rewards are
	/// unsupported or isTV is set.
	/// </summary>
	GameObject _freeEXP;
	
	/// <summary>
	/// The eight cash-bundle buttons; SyncShopButtons grays them only when the player has
	/// UnlimitedCash.
	/// </summary>
	GameObject _appSparechangeBtn;
	GameObject _appPiggybankBtn;
	GameObject _appPocketmoneyBtn;
	GameObject _appStockofcashBtn;
	GameObject _appBagofcashBtn;
	GameObject _appBrifcaseBtn;
	GameObject _appBankvaultBtn;
	GameObject _appUnlimitedcashBtn;

	/// <summary>
	/// The six add-on buttons on the item panel, each grayed by SyncShopButtons when its matching
	/// player flag is set.
	/// </summary>
	GameObject _doubleGenBtn;
	GameObject _quadGenBtn;
	GameObject _unlimitedCashBtn;
	GameObject _unlockTrackBtn;
	GameObject _unlockCarBtn;
	GameObject _maxStatBtn;
	
	public RRShopController ()
	{
	}
	
	/// <summary>
	/// prefabName is assigned before base.Awake so the base class already sees it when its Awake
	/// runs.
	/// </summary>
	public override void Awake ()
	{
		prefabName = "SHOP";
		base.Awake();
	}

	public override void Start ()
	{
		base.Start();
	}
	
	/// <summary>
	/// The order here matters: the panels must be found before ConfigButtons searches under them.
	/// ConfigButtons must fill the button and description fields before SyncShopState and
	/// SyncShopButtons use them.
	/// </summary>
	protected override void Initialize ()
	{
		Debug.Log("override -> Initialize");
		base.Initialize ();
		
		m_cashPanel = gf.transform.FindChild("UIGetmorecashPanel").gameObject;
		m_itemPanel = gf.transform.FindChild("UIItemPanel").gameObject;
		
		ConfigProfile();
		ConfigButtons();

		SyncShopState(eShopState.CASH);
		SyncShopButtons();

		// Slides the back button in and, with a controller attached, runs the gamepad-open
		// handling.
		InitialSimulation();

		// hide title text in Android version
		if (RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			gf.transform.FindChild("UICommonLayer/UITextLayer/UITitleText").gameObject.SetActive(false);	
		}
		
		if (RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			RRPlugins.GetInstance().MediationController.ShowBannerAd();
		}

		// Focus is only placed when a controller is active, and relies on the navigation entries
		// ConfigButtons just registered.
		if(RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}

	/// <summary>
	/// Every subscription here has a matching removal in OnDisableImpl, so a disabled shop stops
	/// receiving purchase, input, popup and ad callbacks.
	/// </summary>
	protected override void OnEnableImpl()
	{
		IAPController.purchaseItemDoneEvent += purchaseDone;
		RRIAP.OnProductPurchasedFailEvent += purchaseFailed;
		RRIAP.OnProductPurchasedCancelEvent += purchaseCancelled;
		
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnControllerUpdate);
		RRInput.Instance.BindCancelEvent(OnControllerBack);
		RRInput.Instance.BindDeviceBackEvent(OnControllerBack);

		PopUpController.onPopupDone += OnPopupDone;
		PopUpController.onPopupOpen += OnPopupOpen;

		// If the mediation singleton is null at enable time, the reward and video events stay
		// unhooked for this whole enable cycle.
		if (RRMediationController.INSTANCE != null)
		{
			RRMediationController.INSTANCE.rewardReceivedEvent += HandleUserReward;
			RRMediationController.INSTANCE.pendingRewardReceivedEvent += CheckPendingReward;
            RRMediationController.INSTANCE.videoAdReadyEevent += HandleVideoAdReady;
			RRMediationController.INSTANCE.videoAdRequestFailedEevent += HandleVideoAdFailed;
			RRMediationController.INSTANCE.offerRequestFailedEevent += HandleOfferWallFailed;
            RRMediationController.INSTANCE.offerRequestFinishedEevent += HandleOfferWallFinished;
			RRMediationController.INSTANCE.videoAdRequestCancelledEvent += MediationController_videoAdRequestCancelledEvent;
		}
	}
	
	protected override void OnDisableImpl()
	{
		IAPController.purchaseItemDoneEvent -= purchaseDone;
		RRIAP.OnProductPurchasedFailEvent -= purchaseFailed;
		RRIAP.OnProductPurchasedCancelEvent -= purchaseCancelled;
		
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindUpdateEvent(OnControllerUpdate);
		RRInput.Instance.UnbindCancelEvent(OnControllerBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);

		PopUpController.onPopupDone -= OnPopupDone;
		PopUpController.onPopupOpen -= OnPopupOpen;

		if (RRMediationController.INSTANCE != null) 
		{	
			RRMediationController.INSTANCE.rewardReceivedEvent -= HandleUserReward;
			RRMediationController.INSTANCE.pendingRewardReceivedEvent -= CheckPendingReward;
			RRMediationController.INSTANCE.videoAdReadyEevent -= HandleVideoAdReady;
			RRMediationController.INSTANCE.videoAdRequestFailedEevent -= HandleVideoAdFailed;
			RRMediationController.INSTANCE.offerRequestFailedEevent -= HandleOfferWallFailed;
			RRMediationController.INSTANCE.offerRequestFinishedEevent -= HandleOfferWallFinished;
			RRMediationController.INSTANCE.videoAdRequestCancelledEvent -= MediationController_videoAdRequestCancelledEvent;
		}

		// Turns the activity indicator off so one started by OnPurchaseConfirm or OnWatchVideo
		// does not outlive the screen.
		RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(false, 0.0f);
	}
	
	/// <summary>
	/// Grays buttons for things the player already owns, matching the early-return checks in the
	/// handlers. QuadGen also grays the double-gen button, since OnItem1 refuses once QuadGen is
	/// owned. UnlimitedCash grays all fourteen purchase buttons. It only ever darkens buttons and
	/// never restores the normal color.
	/// </summary>
	void SyncShopButtons()
	{
		if(GameManager.Instance.Player.DoubleGen)
		{
			SetButtonGray(_doubleGenBtn);
		}
		
		if(GameManager.Instance.Player.QuadGen)
		{
			SetButtonGray(_doubleGenBtn);
			SetButtonGray(_quadGenBtn);
		}
		
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			SetButtonGray(_doubleGenBtn);
			SetButtonGray(_quadGenBtn);
			SetButtonGray(_unlimitedCashBtn);
			SetButtonGray(_unlockTrackBtn);
			SetButtonGray(_unlockCarBtn);
			SetButtonGray(_maxStatBtn);
			SetButtonGray(_appSparechangeBtn);
			SetButtonGray(_appPiggybankBtn);
			SetButtonGray(_appPocketmoneyBtn);
			SetButtonGray(_appStockofcashBtn);
			SetButtonGray(_appBagofcashBtn);
			SetButtonGray(_appBrifcaseBtn);
			SetButtonGray(_appBankvaultBtn);
			SetButtonGray(_appUnlimitedcashBtn);
		}
		
		if(GameManager.Instance.Player.UnlockAllTracks)
		{
			SetButtonGray(_unlockTrackBtn);
		}
		
		if(GameManager.Instance.Player.UnlockAllCars)
		{
			SetButtonGray(_unlockCarBtn);
		}
		
		if(GameManager.Instance.Player.MaxAllStats)
		{
			SetButtonGray(_maxStatBtn);
		}
	}
	
	private void SetButtonGray(GameObject rootGo)
	{
		SetButtonColor(rootGo, Color.gray);
	}
	
	/// <summary>
	/// Tints the button's own renderer, then the optional NORMAL, HOVER and TITLE children through
	/// RRTextController and the INFO and PRICE children through their MeshRenderer; missing
	/// children are skipped. Reading Renderer.material gives this object its own material instance,
	/// so other buttons sharing the material are not tinted.
	/// </summary>
	private void SetButtonColor(GameObject rootGo, Color col)
	{
		// The root must carry a UIButton with a Renderer, otherwise this throws a
		// NullReferenceException.
		UIButton baseButton = rootGo.GetComponent<UIButton>();
		
		baseButton.GetComponent<Renderer>().material.color = col;
		
		Transform normalTransform = rootGo.transform.Find("NORMAL");
		Transform hoverTransform = rootGo.transform.Find("HOVER");
		Transform titleTransform = rootGo.transform.Find("TITLE");
		Transform infoTransform = rootGo.transform.Find("INFO");
		Transform priceTransform = rootGo.transform.Find("PRICE");

		if(normalTransform != null)
		{
			// make sure text appears gray, even if it is hidden
			bool active = normalTransform.gameObject.activeSelf;
			normalTransform.gameObject.SetActive(true);
			normalTransform.gameObject.GetComponent<RRTextController>().SetColor(col);
			
			// Restores the child's previous active state so tinting does not change which of
			// NORMAL or HOVER is visible.
			normalTransform.gameObject.SetActive(active);
		}
		
		if(hoverTransform != null)
		{
			// make sure text appears gray, even if it is hidden
			bool active = hoverTransform.gameObject.activeSelf;
			hoverTransform.gameObject.SetActive(true);
			hoverTransform.gameObject.GetComponent<RRTextController>().SetColor(col);
			
			hoverTransform.gameObject.SetActive(active);
		}
		
		if(titleTransform != null)
		{
			titleTransform.gameObject.GetComponent<RRTextController>().SetColor(col);
		}
		
		if(infoTransform != null)
		{
			 infoTransform.gameObject.GetComponent<MeshRenderer>().material.color = col;	
		}
		
		if(priceTransform != null)
		{
			priceTransform.gameObject.GetComponent<MeshRenderer>().material.color = col;	
		}
	}

	/// <summary>
	/// Switches panels and description texts only when the requested tab differs from the current
	/// one.
	/// </summary>
	void SyncShopState(eShopState aShopState)
	{
		if(currentShopState != aShopState)
		{
			currentShopState = aShopState;
			
			if(currentShopState == eShopState.ITEM )
			{
				m_cashPanel.SetActive(false);
				m_itemPanel.SetActive(true);
				
				// Without reward support, or on TV, the free-EXP button is hidden and the plain
				// description shown; otherwise the FreeEXP text is used. The else branch does not
				// reactivate _freeEXP.
				if (!RRPlugins.GetInstance().MediationController.HasRewardSupport() || isTV == true)
				{
					_freeEXP.SetActive(false);
					itemDescText.SetActive(true);
					itemDescTextExp.SetActive(false);
				}
				else
				{
					itemDescText.SetActive(false);
					itemDescTextExp.SetActive(true);
				}
			} 
			else 
			{
				m_cashPanel.SetActive(true);
				m_itemPanel.SetActive(false);
				
				if (!RRPlugins.GetInstance().MediationController.HasRewardSupport() || isTV == true)
				{
					_freeEXP.SetActive(false);
					cashDescText.SetActive(true);
					cashDescTextExp.SetActive(false);
				}
				else
				{
					cashDescText.SetActive(false);
					cashDescTextExp.SetActive(true);
				}
			}
		}
		
		// Runs even when the state did not change, so choosing the already open tab still resets
		// both toggle visuals.
		SyncTabs();
	}

	/// <summary>
	/// Puts the toggle for currentShopState in "ON" and the other in "OFF"; in the NONE state both
	/// read "OFF".
	/// </summary>
	void SyncTabs()
	{
        if (cashBtn != null)
            cashBtn.SetToggleState(currentShopState == eShopState.CASH ? "ON" : "OFF");

        if (itemBtn != null)
            itemBtn.SetToggleState(currentShopState == eShopState.ITEM ? "ON" : "OFF");
    }

	/// <summary>
	/// Undoes what OnWatchVideo set up when the player cancels the video: restarts UI music,
	/// releases the input lock and shows the banner again.
	/// </summary>
	void MediationController_videoAdRequestCancelledEvent ()
	{
		UISoundController.GetInstance().PlayUIMusic(false);
		
		ClearVideoInputLock();
		
		if (RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			RRPlugins.GetInstance().MediationController.ShowBannerAd();
		}
	}

	/// <summary>
	/// Treats a cancel or device-back press as OnBack only when the event's isDirty flag is not yet
	/// set.
	/// </summary>
	protected override void OnControllerBack(ref eInputEvent evt)
	{
		if(evt.isDirty == false)
		{
			OnBack();
		}
	}
	
	/// <summary>
	/// Moves gamepad focus along the graph from ConfigButtons. A Down move whose target is a tab is
	/// redirected to the tab of the current state through SetNavBy. Otherwise focus moves to the
	/// target, and toggle buttons are not deselected or highlighted the way plain buttons are. From
	/// cashRef a move that resolves to itemRef finds toggles on both ends, so the press goes to
	/// OnItemSelect with the item tab now focused.
	/// </summary>
	protected override void OnChangeNavigation (RRInput.eInputNavigation direction, ref eInputEvent evt)
	{
		if(CanUseCaurrentNav == true && CanBeActiveNav() == true && navButtonList.Count > 0)	// block any input processing if there are no nav options
		{
			UIButtonNavigation nav = GetNavigationObject(currentNav.owner, direction);
			
			// if the nav is valid, and you are trying to move to the cash/item tab, instead do a left/right
			bool bIsSwitchTabs = false;
			if(nav != null)
			{
				// Tabs are recognized by the callback name stored in their nav entry, so these
				// strings must match the names passed to AddNavButton.
				if( nav.callBack == "OnCashState" || nav.callBack == "OnItemState" )
				{
					bIsSwitchTabs = true;
				}
			}
			if( bIsSwitchTabs && direction == RRInput.eInputNavigation.Down)
			{
				SetUIControlState(currentNav.owner,false);
				if( currentShopState == eShopState.CASH )
				{
					SetNavBy(cashBtn.gameObject);
				}
				else
				{
					SetNavBy(itemBtn.gameObject);
				}
			}
			else if(nav != null)
			{
				UIStateToggleBtn isToggleBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				if(isToggleBtn)
				{
					// don't deselect toggle buttons because this will cause it to loose is selected state
				}
				else
				{
					SetUIControlState(currentNav.owner, false);
				}
					currentNav = nav;

				UIStateToggleBtn isToggleBtnNext = currentNav.owner.GetComponent<UIStateToggleBtn>();
				if( isToggleBtnNext )
				{
					// Only a tab-to-tab move forwards the press; moving from a plain button onto a
					// tab neither highlights nor selects it.
					if( isToggleBtn )
					{
						// if we havent changed panel go ahead and forward the 'cardinal advance' left or right input
						OnItemSelect(ref evt);
					}
				}
				else
				{
					SetUIControlState(currentNav.owner, true);
				}
			}
					else
					{
						print("OnChangeNavigation -> "+direction.ToString()+" no Nav!");
					}
		}
	}
	
	/// <summary>
	/// Caches the money and name SpriteTexts that SyncProfileDetails later refreshes, and fills
	/// them from GameManager's player.
	/// </summary>
	public void ConfigProfile()
	{
		GameObject goi = null;

		goi = gf.transform.FindChild( "UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
		expText = goi.GetComponent<SpriteText>();
		expText.Text = GameManager.Instance.Player.Money.ToString("N0");
		
		goi = gf.transform.FindChild( "UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
		nameText = goi.GetComponent<SpriteText>();
		nameText.Text = GameManager.Instance.Player.Name;
		
		if(m_playSound)
		{
			PlaySoundById(UISound.CASH_GAIN);
		}
	}
	
	/// <summary>
	/// The null checks make this a no-op before ConfigProfile has cached the texts. It is also
	/// called by name through Invoke in purchaseSuccessful, so renaming it breaks that call.
	/// </summary>
	public override void SyncProfileDetails()
	{
		if(expText != null)
		{
			expText.Text = GameManager.Instance.Player.Money.ToString("N0");
		}
		if(nameText != null)
		{
			nameText.Text = GameManager.Instance.Player.Name;
		}
	}

	/// <summary>
	/// Binds each button to its handler by method-name string and records it in a field. Any
	/// handler rename must also change these strings and the callback names in the AddNavButton
	/// calls. Each path must exist in the prefab, since a missing child makes the .gameObject
	/// access throw.
	/// </summary>
	void ConfigButtons()
	{
		GameObject goi = null;
		UIButton btn = null;
		UIStateToggleBtn btn2 = null;
	
		// cash panel
		goi = m_cashPanel.transform.FindChild("UIButtonLayer/1_UIInAppSparechangeBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPackage1";
		_appSparechangeBtn = goi;
		
		goi = m_cashPanel.transform.FindChild("UIButtonLayer/2_UIInAppPiggybankBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPackage2";
		_appPiggybankBtn = goi;
		
		goi = m_cashPanel.transform.FindChild("UIButtonLayer/3_UIInAppPocketmoneyBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPackage3";
		_appPocketmoneyBtn = goi;
		
		goi = m_cashPanel.transform.FindChild("UIButtonLayer/4_UIInAppStockofcashBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPackage4";
		_appStockofcashBtn = goi;

		goi = m_cashPanel.transform.FindChild("UIButtonLayer/5_UIInAppBagofcashBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPackage5";
		_appBagofcashBtn = goi;
		
		goi = m_cashPanel.transform.FindChild("UIButtonLayer/6_UIInAppBrifcaseBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPackage6";
		_appBrifcaseBtn = goi;
		
		goi = m_cashPanel.transform.FindChild("UIButtonLayer/7_UIInAppBankvaultBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPackage7";
		_appBankvaultBtn = goi;
		
		goi = m_cashPanel.transform.FindChild("UIButtonLayer/8_UIInAppUnlimitedcashBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPackage8";
		_appUnlimitedcashBtn = goi;

		// item panel
		goi = m_itemPanel.transform.FindChild("UIButtonLayer/1_UIDoubleGenBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnItem1";
		_doubleGenBtn = goi;
		
		goi = m_itemPanel.transform.FindChild("UIButtonLayer/2_UIQuadGenBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnItem2";
		_quadGenBtn = goi;
		
		goi = m_itemPanel.transform.FindChild("UIButtonLayer/3_UIUnlimitedBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnItem3";
		_unlimitedCashBtn = goi;

		goi = m_itemPanel.transform.FindChild("UIButtonLayer/4_UIUnlockTrackBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnItem4";
		_unlockTrackBtn = goi;
		
		goi = m_itemPanel.transform.FindChild("UIButtonLayer/5_UIUnlockCarBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnItem5";
		_unlockCarBtn = goi;
		
		goi = m_itemPanel.transform.FindChild("UIButtonLayer/6_UIMaxStatBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnItem6";
		_maxStatBtn = goi;		

		// left & right arrows
		goi = gf.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnBack";
		m_backGO = goi;
		GameObject backGO = goi;

		// common
		goi = gf.transform.FindChild("UICommonLayer/UIFreeEXPBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnFreeEXP";
		_freeEXP = goi;

		goi = gf.transform.FindChild("UICommonLayer/UICashBtn").gameObject;
		btn2 = goi.GetComponent<UIStateToggleBtn>();
		btn2.scriptWithMethodToInvoke = this;
		btn2.methodToInvoke = "OnCashState";
		GameObject cashRef = goi;
		cashBtn = btn2;

		goi = gf.transform.FindChild("UICommonLayer/UIItemBtn").gameObject;
		btn2 = goi.GetComponent<UIStateToggleBtn>();
		btn2.scriptWithMethodToInvoke = this;
		btn2.methodToInvoke = "OnItemState";
		GameObject itemRef = goi;
		itemBtn = btn2;

		// deal with "get free money or EXP" showing the right text
		cashDescText = m_cashPanel.transform.FindChild("UIPanelDesText").gameObject;
		cashDescTextExp = m_cashPanel.transform.FindChild("UIPanelDesTextFreeEXP").gameObject;
		itemDescText = m_itemPanel.transform.FindChild("UIPanelDesText").gameObject;
		itemDescTextExp = m_itemPanel.transform.FindChild("UIPanelDesTextFreeEXP").gameObject;

		// The right arrow is hidden; the bottom bar only offers the back arrow.
		goi = gf.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
		btn = goi.GetComponent<UIButton>();
		btn.Hide(true);

		// Each call registers a button, four neighbor lists and its callback name. Lists such as
		// {_appBagofcashBtn,_unlockTrackBtn} pair a cash-panel and an item-panel button because
		// SyncShopState keeps only one panel active at a time.
		AddNavButton(backGO,null,new GameObject[]{_appBagofcashBtn,_unlockTrackBtn},new GameObject[]{_appBagofcashBtn,_unlockTrackBtn},null,"OnBack");
		AddNavButton(_appSparechangeBtn,null,new GameObject[]{_appPiggybankBtn},new GameObject[]{_freeEXP,cashRef},new GameObject[]{_appBagofcashBtn},"OnPackage1");
		AddNavButton(_appPiggybankBtn,new GameObject[]{_appSparechangeBtn},new GameObject[]{_appPocketmoneyBtn},new GameObject[]{_freeEXP,cashRef},new GameObject[]{_appBrifcaseBtn},"OnPackage2");
		AddNavButton(_appPocketmoneyBtn,new GameObject[]{_appPiggybankBtn},new GameObject[]{_appStockofcashBtn},new GameObject[]{_freeEXP,cashRef},new GameObject[]{_appBankvaultBtn},"OnPackage3");
		AddNavButton(_appStockofcashBtn,new GameObject[]{_appPocketmoneyBtn},null,new GameObject[]{_freeEXP,cashRef},new GameObject[]{_appUnlimitedcashBtn},"OnPackage4");
		AddNavButton(_appBagofcashBtn,null,new GameObject[]{_appBrifcaseBtn},new GameObject[]{_appSparechangeBtn},new GameObject[]{backGO},"OnPackage5");
		AddNavButton(_appBrifcaseBtn,new GameObject[]{_appBagofcashBtn},new GameObject[]{_appBankvaultBtn},new GameObject[]{_appPiggybankBtn},new GameObject[]{backGO},"OnPackage6");
		AddNavButton(_appBankvaultBtn,new GameObject[]{_appBrifcaseBtn},new GameObject[]{_appUnlimitedcashBtn},new GameObject[]{_appPocketmoneyBtn},new GameObject[]{backGO},"OnPackage7");
		AddNavButton(_appUnlimitedcashBtn,new GameObject[]{_appBankvaultBtn},null,new GameObject[]{_appStockofcashBtn},new GameObject[]{backGO},"OnPackage8");
		
		AddNavButton(_freeEXP,null,null,new GameObject[]{cashRef,itemRef},new GameObject[]{_appStockofcashBtn,_unlimitedCashBtn},"OnFreeEXP");
		// cashRef and itemRef list each other in mirrored slots, which is the link
		// OnChangeNavigation uses for left/right moves between the tabs.
		AddNavButton(cashRef,null,new GameObject[]{itemRef},null,new GameObject[]{_freeEXP,_appStockofcashBtn,_unlimitedCashBtn},"OnCashState");
		AddNavButton(itemRef,new GameObject[]{cashRef},null,null,new GameObject[]{_freeEXP,_appStockofcashBtn,_unlimitedCashBtn},"OnItemState");	
		
		AddNavButton(_doubleGenBtn,null,new GameObject[]{_quadGenBtn},new GameObject[]{_freeEXP,itemRef},new GameObject[]{_unlockTrackBtn},"OnItem1");
		AddNavButton(_quadGenBtn,new GameObject[]{_doubleGenBtn},new GameObject[]{_unlimitedCashBtn},new GameObject[]{_freeEXP,itemRef},new GameObject[]{_unlockCarBtn},"OnItem2");
		AddNavButton(_unlimitedCashBtn,new GameObject[]{_quadGenBtn},null,new GameObject[]{_freeEXP,itemRef},new GameObject[]{_maxStatBtn},"OnItem3");
		
		AddNavButton(_unlockTrackBtn,new GameObject[]{m_backGO},new GameObject[]{_unlockCarBtn},new GameObject[]{_doubleGenBtn},new GameObject[]{m_backGO},"OnItem4");
		AddNavButton(_unlockCarBtn,new GameObject[]{_unlockTrackBtn},new GameObject[]{_maxStatBtn},new GameObject[]{_quadGenBtn},new GameObject[]{m_backGO},"OnItem5");
		AddNavButton(_maxStatBtn,new GameObject[]{_unlockCarBtn},null,new GameObject[]{_unlimitedCashBtn},new GameObject[]{m_backGO},"OnItem6");
	}
	
	void OnCashState()
	{
		SyncShopState(eShopState.CASH);
	}
	
	void OnItemState()
	{
		SyncShopState(eShopState.ITEM);
	}
	
	/// <summary>
	/// Three cases. An open query popup is closed through OnDone, which acts as cancel. With no
	/// popup, the screen loads the scene stored under KEY_PREV_SCENE, falling back to the current
	/// level's name so the shop reloads itself. Any other popup blocks back with the locked sound.
	/// </summary>
	void OnBack()
	{
		if( PopUpController.INSTANCE.IsPopupActive() && PopUpController.INSTANCE.currentPopUp == PopupType.QueryPopUp )
		{
			PopUpController.INSTANCE.OnDone(); // default to cancel/back -> so use the done method
		}
		else if(!PopUpController.INSTANCE.IsPopupActive())
		{
			PlaySoundById(UISound.BACK_SOUND);
			string strValue = PlayerPrefsExt.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
			StartCoroutine( LoadLevelByName(strValue) );
		}
		else
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);			
		}
	}
	
	/// <summary>
	/// Purchase flow shared by every OnPackageN and OnItemN handler. Ownership refuses with the
	/// locked sound, otherwise the product is recorded in m_lastSelected. If the plugin returns an
	/// empty formatted price, OnPurchaseConfirm runs straight away. Otherwise a confirm popup shows
	/// the localized product name and price and calls OnPurchaseConfirm by name on acceptance.
	/// </summary>
	void OnPackage1()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		m_lastSelected = IAPKeys.ProductKeys.IAP_BUNDLE_1;
		
		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_sparechange_bundle"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Same flow as OnPackage1 for IAP_BUNDLE_2; all eight bundles are refused only by
	/// UnlimitedCash.
	/// </summary>
	void OnPackage2()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.IAP_BUNDLE_2;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_piggybank_bundle"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}

	/// <summary>
	/// Same flow as OnPackage1 for IAP_BUNDLE_3.
	/// </summary>
	void OnPackage3()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.IAP_BUNDLE_3 ;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_pocketmoney_bundle"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}

	/// <summary>
	/// Same flow as OnPackage1 for IAP_BUNDLE_4.
	/// </summary>
	void OnPackage4()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.IAP_BUNDLE_4;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_stackofcash_bundle"), pricePrefixString);
			
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Same flow as OnPackage1 for IAP_BUNDLE_5.
	/// </summary>
	void OnPackage5()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.IAP_BUNDLE_5;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_bagofcash_bundle"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Same flow as OnPackage1 for IAP_BUNDLE_6.
	/// </summary>
	void OnPackage6()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.IAP_BUNDLE_6;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_briefcase_bundle"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Same flow as OnPackage1 for IAP_BUNDLE_7.
	/// </summary>
	void OnPackage7()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.IAP_BUNDLE_7;
		
		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_bankvault_bundle"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}

	/// <summary>
	/// Same flow as OnPackage1 for IAP_BUNDLE_8.
	/// </summary>
	void OnPackage8()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.IAP_BUNDLE_8;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_millionaire_bundle"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Refused when DoubleGen, QuadGen or UnlimitedCash is owned, the same three flags that make
	/// SyncShopButtons gray _doubleGenBtn.
	/// </summary>
	void OnItem1()
	{
		if(GameManager.Instance.Player.DoubleGen || GameManager.Instance.Player.QuadGen || GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.AddOn_DoubleCash;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_doublecash_items_1"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Refused when QuadGen or UnlimitedCash is owned; owning only DoubleGen still allows this
	/// purchase.
	/// </summary>
	void OnItem2()
	{
		if(GameManager.Instance.Player.QuadGen || GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.AddOn_QudruplCash;
		
		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_quadcash_items_2"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Refused only by UnlimitedCash, matching the single flag that grays _unlimitedCashBtn.
	/// </summary>
	void OnItem3()
	{
		if(GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.AddOn_UnlimitedCash;
		
		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_unlimitedcash_items_3"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Refused by UnlockAllTracks or UnlimitedCash.
	/// </summary>
	void OnItem4()
	{
		if(GameManager.Instance.Player.UnlockAllTracks || GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.AddOn_UnlockTracks;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_unlocktracks_items_4"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Refused by UnlockAllCars or UnlimitedCash.
	/// </summary>
	void OnItem5()
	{
		if(GameManager.Instance.Player.UnlockAllCars || GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.AddOn_UnlockCars;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_unlockcars_items_5"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Refused by MaxAllStats or UnlimitedCash.
	/// </summary>
	void OnItem6()
	{
		if(GameManager.Instance.Player.MaxAllStats || GameManager.Instance.Player.UnlimitedCash)
		{
			PlaySoundById(UISound.LOCKED_UPGRADE);
			return;
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		m_lastSelected = IAPKeys.ProductKeys.AddOn_MaxOutStats;

		string pricePrefixString = RRPlugins.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		if (pricePrefixString == string.Empty)
		{
			OnPurchaseConfirm();
		}
		else
		{
			string descString = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_maxout_items_6"), pricePrefixString);
			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_purchase"), descString, this, "OnPurchaseConfirm");
		}
	}
	
	/// <summary>
	/// Handles the IAP done event with a fixed quantity of 1.
	/// </summary>
	private void purchaseDone(string productId)
	{
		//Handle IAP done
		purchaseSuccessful(productId, 1);
	}
	
	/// <summary>
	/// Logs the purchased id to analytics and arms the cash-gain sound flag. It does not change
	/// Money itself; the SyncProfileDetails call one second later only redisplays what
	/// GameManager's player holds then. EndPurchase then releases the lock and regrays buttons
	/// before prefs are saved.
	/// </summary>
	void purchaseSuccessful(string productIdentifier, int quantity)
	{
		//Handle results from logic code
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add(eLocalyticsKey.IAPPurchased.ToString(), productIdentifier);
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SpeedShop.ToString(), parameters);
		m_playSound = true;
		
		Invoke("SyncProfileDetails", 1);
		EndPurchase();
		
		//Save here, on success
		PlayerPrefsExt.Save();
	}
	
	/// <summary>
	/// The failure event carries no product, so the logged key comes from m_lastSelected.
	/// </summary>
	private void purchaseFailed()
	{
		//Handle IAP failed
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add(eLocalyticsKey.IAPFailed.ToString(), PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SpeedShop.ToString(), parameters);
		EndPurchase();
	}
	
	private void purchaseCancelled()
	{
		//Handle IAP cancelled
		EndPurchase();
	}
	
	/// <summary>
	/// Example with the defaults: the back button is placed at local x = -20 and tweened linearly
	/// to local x = 0 over 1 second, keeping its y and z.
	/// </summary>
	void InitialSimulation()
	{
		GameObject backBtn = m_backGO;
		backBtn.transform.localPosition = new Vector3( -xOffSet, backBtn.transform.localPosition.y, backBtn.transform.localPosition.z);
		iTween.MoveTo( backBtn, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear") );
		
		if(RRInput.AnyActiveController())
		{
			OnGamePadOpen();
		}
	}
	
	/// <summary>
	/// Sends the purchase request and then logs the selection; the result arrives later through the
	/// done, fail or cancel events hooked in OnEnableImpl.
	/// </summary>
	void ProcessPurchase()
	{
		RRPlugins.GetInstance().IAP.PurchaseProduct(PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey, 1);
		
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add(eLocalyticsKey.IAPSelected.ToString(), PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SpeedShop.ToString(), parameters);
	}
	
	/// <summary>
	/// Locks input and shows the activity view, then arms EndPurchase after CONST.IAP_TIME_OUT so
	/// the lock is released even if no result event arrives. Cancelling first keeps a repeated
	/// confirm from stacking two timers.
	/// </summary>
	void OnPurchaseConfirm()
	{
		UIManager.instance.LockInput();
		RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(true, 10.0f);
		
		CancelInvoke("EndPurchase"); // cancel any existing calls first, if any
		Invoke("EndPurchase", CONST.IAP_TIME_OUT);
		
		ProcessPurchase();
	}
	
	/// <summary>
	/// Reached from the done, fail or cancel handlers or from the timeout; cancelling the pending
	/// invoke stops a later timer from running it a second time.
	/// </summary>
	void EndPurchase()
	{
		CancelInvoke("EndPurchase");
		
		UIManager.instance.ClearInputLock();
		RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(false, 0.0f);
		
		SyncShopButtons();
	}

	/// <summary>
	/// Asks mediation for an offer ahead of time, then shows the reward popup whose two choices
	/// call OnWatchVideo or OnShowOfferWall by name.
	/// </summary>
	void OnFreeEXP ()
	{
		PlaySoundById(UISound.EXTRA_SOUND);

		CheckLocationPermission ();

		if (RRMediationController.INSTANCE != null)
		{
			RRMediationController.INSTANCE.RequestOffer();
		}
		
		PopUpController.INSTANCE.ShowRewardPopup (this, "OnWatchVideo", "OnShowOfferWall");
	}

	bool m_didPressVideoButton = false;
	
	/// <summary>
	/// Locks input with a 5-second fallback unlock through ClearVideoInputLock. An ad that is
	/// already loaded is shown at once; otherwise one is requested and HandleVideoAdReady shows it
	/// when the ready event comes. With no mediation singleton only the flag is set.
	/// </summary>
	void OnWatchVideo ()
	{
		PlaySoundById(UISound.EXTRA_SOUND);

		// Set so HandleVideoAdReady shows an ad only after the player asked for one; a ready event
		// arriving before any press is ignored. The flag is cleared once the ad is shown or fails.
		m_didPressVideoButton = true;
		
		if (RRMediationController.INSTANCE != null) 
		{
			UIManager.instance.LockInput ();
			RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(true, 10.0f);
			Invoke ("ClearVideoInputLock", 5.0f);
			
			if (RRMediationController.INSTANCE.IsVideoAdLoaded ()) 
			{
				HandleVideoAdReady ();
			} 
			else 
			{
				RRMediationController.INSTANCE.RequestRichMedia (true);
			}
		}
	}
	
	/// <summary>
	/// Stops UI music before the offer wall opens; HandleOfferWallFinished starts it again.
	/// </summary>
	void OnShowOfferWall ()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		UISoundController.GetInstance().StopUIMusic(false);
		
		if (RRMediationController.INSTANCE != null) 
		{
			RRMediationController.INSTANCE.ShowOffer ();
		}
	}
	
	/// <summary>
	/// Clears the flag before showing, so a second ready event without a new button press does
	/// nothing.
	/// </summary>
	void HandleVideoAdReady ()
	{
		if (m_didPressVideoButton && RRMediationController.INSTANCE != null) 
		{
			m_didPressVideoButton = false;
			UIManager.instance.UnlockInput (false);
			UISoundController.GetInstance().PauseUIMusic(false);
			RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(false, 0.0f);
			RRMediationController.INSTANCE.ShowVideoAd ();
		}
	}
	
	/// <summary>
	/// Clears the press flag, releases input, restarts music and hides the activity view before
	/// showing the no-video info popup.
	/// </summary>
	void HandleVideoAdFailed ()
	{
		m_didPressVideoButton = false;
		UIManager.instance.UnlockInput (false);
		UISoundController.GetInstance().PlayUIMusic(false);
		RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(false, 0.0f);
		
		PopUpController.INSTANCE.ShowInfoPopup (Language.Get ("reward_popup_sessionresults_title"), Language.Get ("reward_video_player_novideo"), null, null, false, true);
	}
	
	public void HandleOfferWallFailed ()
	{
		PopUpController.INSTANCE.ShowInfoPopup (Language.Get ("popup_failed_title"), Language.Get ("popup_offer_error_text"), null, null, false, false);
	}
	
	/// <summary>
	/// Restores music and the banner after the offer wall, then runs CheckPendingReward, the same
	/// handler bound to pendingRewardReceivedEvent.
	/// </summary>
	public void HandleOfferWallFinished ()
	{
		UISoundController.GetInstance().PlayUIMusic(false);
		
		if (RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			RRPlugins.GetInstance().MediationController.ShowBannerAd();
		}
		
		CheckPendingReward ();
	}
	
	private void ClearVideoInputLock ()
	{
		UIManager.instance.UnlockInput(false);
	}
	
	/// <summary>
	/// Adds EXPMultiplier(reward) to Money and refreshes the profile texts. The amount in the popup
	/// comes from a second EXPMultiplier call with the same argument, formatted with "N0".
	/// </summary>
	protected void HandleUserReward (int reward)
	{
		Debug.Log ("Received reward of " + reward);
		
		GameManager.Instance.Player.Money += GameManager.Instance.Player.EXPMultiplier(reward);
		
		UISoundController.GetInstance().PlayUIMusic(false);
		
		SyncProfileDetails ();
		
		PopUpController.INSTANCE.ShowInfoPopup (Language.Get ("text_sucess"), string.Format (Language.Get ("text_cash_added"), GameManager.Instance.Player.EXPMultiplier(reward).ToString("N0")), null, null, false, false);
	}

	/// <summary>
	/// Resyncs the tab toggles after the base gamepad-close handling, so both tabs show the current
	/// shop state again.
	/// </summary>
	protected override void OnGamePadClose ()
	{
		base.OnGamePadClose ();

		SyncTabs();
	}
}
