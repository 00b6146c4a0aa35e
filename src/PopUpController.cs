/*
 * Runs one persistent modal popup whose prefab is loaded once, then searched by child name so its
 * buttons, text labels and layers can be reused by every popup kind. Each Show method switches
 * layers on and off, stores a receiver MonoBehaviour and method names, starts a short input-block
 * countdown that Update runs down, and raises onPopupOpen. Closing goes through OnDone, OnConfirm,
 * OnCancel or OnQueuedDone. The first three hide the root, reset the popup state, SendMessage the
 * stored method name to the receiver and raise onPopupDone. ConfigAll must have run before any
 * Show call, because the show methods use the references it fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpController : UIBase
{
    /// <summary>
    /// Top-level UIRoot child. Activating it recursively also re-enables every layer a previous
    /// popup switched off, such as the button and common layers the reward popup hides.
    /// </summary>
    private GameObject rootGO;
    private GameObject normalTextRoot;
    /// <summary>
    /// Text layer with its own price and cost labels; only the purchase popup turns it on.
    /// </summary>
    private GameObject trackTextRoot;
    private GameObject offerWall;
    private GameObject upgradeRoot;
    private GameObject commonLayer;
    private bool isActive;
    /// <summary>
    /// True while the input-block countdown in Update runs. When the countdown ends, Update unlocks
    /// UIManager input exactly once.
    /// </summary>
    private bool isLocked;
    /// <summary>
    /// Method name that OnDone sends to targetMono; info popups and queued popups set it.
    /// </summary>
    private string tragetDone;
    /// <summary>
    /// Method name that OnConfirm sends to targetMono (yes, confirm, shop or offer-wall choice).
    /// </summary>
    private string targetRightFunc;
    /// <summary>
    /// Method name that OnCancel sends to targetMono (no, cancel or video choice).
    /// </summary>
    private string targetLeftFunc;
    private MonoBehaviour targetMono;
    private static PopUpController instance;
    /// <summary>
    /// Held only while the streamed bundle downloads; it is disposed and nulled once the prefab is
    /// built.
    /// </summary>
    private WWW www;
    private UIButton rightButton;
    private UIButton leftButton;
    private UIButton closeButton;
    private UIButton panelButton;
    /// <summary>
    /// First-in, first-out list of info popups waiting to be shown; entries are taken from index 0.
    /// </summary>
    private List<QueuedPopup> queuedInfo = new List<QueuedPopup>();
    private SpriteText priceText;
    private SpriteText costText;
    private SpriteTextNew popupTitle;
    private SpriteText popupTitleEN;
    private SpriteTextNew popupBody;
    private SpriteText popupBodyEN;
    private GameObject buttonGO;
    /// <summary>
    /// Chooses how OnControllerBack and OnItemSelect route input; every close path sets it back to
    /// NoPopUp.
    /// </summary>
    public PopupType currentPopUp = PopupType.NoPopUp;
    /// <summary>
    /// False only after ShowInfoPopup with hideClose; ShowRewardPopup and every close path set it
    /// back to true.
    /// </summary>
    private bool canCancelPopus = true;
    private float m_timeLeft;
    /// <summary>
    /// Start value of m_timeLeft. Update subtracts a fixed 0.0333 per frame rather than the frame
    /// time, so 0.5 lasts 16 frames: after 15 frames 0.0005 is left, and the 16th pushes it below
    /// zero. That is about half a second at 30 fps and a quarter at 60.
    /// </summary>
    private static float INPUT_BLOCK = 0.5f;

    /// <summary>
    /// Raised by OnDone, OnConfirm and OnCancel after the receiver's callback; HidePopup does not
    /// raise it.
    /// </summary>
    public static event PopupEventHandler onPopupDone;

    /// <summary>
    /// Raised at the end of every show method, after layers and callbacks are in place.
    /// </summary>
    public static event PopupEventHandler onPopupOpen;

    public PopUpController()
    {
    }

    /// <summary>
    /// Set only by the first Awake, so it stays null until one PopUpController has woken.
    /// </summary>
    public static PopUpController INSTANCE
    {
        get
        {
            return instance;
        }
    }

    public override void Awake()
    {
        // Only the first PopUpController becomes the instance and is kept across scene loads;
        // later ones are left alone.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public override void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The prefab path is built from the resolution text and language suffix, so rebuilding picks
    /// up their current values and re-runs ConfigAll on the new object.
    /// </summary>
    public void RemakePrefab()
    {
        Destroy(gf);
        gf = null;
        Initialize();
    }

    public void Initialize()
    {
        // Guard so that repeated Initialize calls do not create a second prefab; RemakePrefab
        // clears gf first so this passes.
        if (gf == null)
        {
            // A loader type not listed here leaves gf null and the popup unconfigured.
            switch (CONST.UI_LOADER_TYPE)
            {
                case eUIResourceLoader.ResourcesDirectory:
                    CreatePopupFromResources();
                    break;
                case eUIResourceLoader.StreamingDirectory:
                    // Asynchronous: ConfigAll runs only after the download finishes, so until then
                    // rootGO and the buttons are still null.
                    StartCoroutine(CreatePopupFromStreaming());
                    break;
                case eUIResourceLoader.LocalAssetBundleDirectory:
                    CreatePopupFromLocalAssetBundle();
                    break;
            }
        }
    }

    private void CreatePopupFromResources()
    {
        string path = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "POPUPS_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
        gf = Instantiate(Resources.Load(path)) as GameObject;
        // Scales the whole prefab by the screen width and height ratios, keeping z at 1.
        gf.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f);
        // Keeps the instantiated popup across scene loads, like the controller itself.
        DontDestroyOnLoad(gf);
        ConfigAll();
    }

    private void CreatePopupFromLocalAssetBundle()
    {
        string assetPath = (CONST.UI_PREFAB_BASE_LOCAL_PATH + "POPUPS_" + CONST.GetResolutionText()) + GAME_SETTINGS.PrefabLanguageSuffix;
        string @file = assetPath + ".unity3d";
        AssetBundle bundle = AssetBundle.LoadFromFile(@file);
        gf = Instantiate(bundle.mainAsset) as GameObject;
        // Unload(false) frees the bundle's loaded data but keeps objects already instantiated from
        // it.
        bundle.Unload(false);
        gf.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f);
        DontDestroyOnLoad(gf);
        ConfigAll();
    }

    private IEnumerator CreatePopupFromStreaming()
    {
        string assetPath = (CONST.UI_PREFAB_BASE_STREAMING_PATH + "POPUPS_" + CONST.GetResolutionText()) + GAME_SETTINGS.PrefabLanguageSuffix;
        string @file = assetPath + ".unity3d";
        www = new WWW(@file);
        yield return www;
        gf = Instantiate(www.assetBundle.mainAsset) as GameObject;
        www.assetBundle.Unload(false);
        www.Dispose();
        www = null;
        gf.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f);
        DontDestroyOnLoad(gf);
        ConfigAll();
    }

    private void ConfigAll()
    {
        GameObject buttonRoot = null;
        UIButton buttonTemp = null;

        // Children are found by fixed names. FindChild returns null for a missing name, and the
        // following .gameObject then throws, so the prefab must keep these names.
        rootGO = gf.transform.FindChild("UIRoot").gameObject;
        trackTextRoot = rootGO.transform.FindChild("UITextTrack").gameObject;
        normalTextRoot = rootGO.transform.FindChild("UITextLayer").gameObject;
        buttonGO = rootGO.transform.FindChild("UIButtonLayer").gameObject;
        upgradeRoot = rootGO.transform.FindChild("UIUpgradeLayer").gameObject;
        offerWall = rootGO.transform.FindChild("UIOfferWall").gameObject;
        commonLayer = rootGO.transform.FindChild("UICommonLayer").gameObject;

        Transform upgradeTransform = rootGO.transform.FindChild("UIUpgradeLayer");
        if (upgradeTransform != null)
        {
            upgradeRoot = upgradeTransform.gameObject;
        }


        // UIButton calls methodToInvoke by name on this component, so these strings must match the
        // handler methods below.
        buttonRoot = buttonGO.transform.FindChild("UILeftBtn").gameObject;
        leftButton = buttonRoot.GetComponent<UIButton>();
        leftButton.scriptWithMethodToInvoke = this;
        leftButton.methodToInvoke = "OnCancel";

        buttonRoot = buttonGO.transform.FindChild("UIRightBtn").gameObject;
        rightButton = buttonRoot.GetComponent<UIButton>();
        rightButton.scriptWithMethodToInvoke = this;
        rightButton.methodToInvoke = "OnConfirm";

        buttonRoot = buttonGO.transform.FindChild("UICloseBtn").gameObject;
        closeButton = buttonRoot.GetComponent<UIButton>();
        closeButton.scriptWithMethodToInvoke = this;
        closeButton.methodToInvoke = "OnDone";

        // The offer-wall buttons reuse the standard handlers: the video button goes through
        // OnCancel to targetLeftFunc, and the wall button goes through OnConfirm to
        // targetRightFunc.
        buttonRoot = offerWall.transform.FindChild("UIVideoBtn").gameObject;
        buttonTemp = buttonRoot.GetComponent<UIButton>();
        buttonTemp.scriptWithMethodToInvoke = this;
        buttonTemp.methodToInvoke = "OnCancel";
        GameObject leftBtnOW = buttonRoot;

        buttonRoot = offerWall.transform.FindChild("UIWallBtn").gameObject;
        buttonTemp = buttonRoot.GetComponent<UIButton>();
        buttonTemp.scriptWithMethodToInvoke = this;
        buttonTemp.methodToInvoke = "OnConfirm";
        GameObject rightBtnOW = buttonRoot;

        buttonRoot = offerWall.transform.FindChild("UICloseBtn").gameObject;
        buttonTemp = buttonRoot.GetComponent<UIButton>();
        buttonTemp.scriptWithMethodToInvoke = this;
        buttonTemp.methodToInvoke = "OnDone";
        // Doubles the close button's touch scale on x and y only.
        buttonTemp.touchScaleFactor = new Vector3(2f, 2f, 1f);
        GameObject closeBtnOW = buttonRoot;

        buttonRoot = rootGO.transform.FindChild("UICommonLayer/UIPopupPanel").gameObject;
        panelButton = buttonRoot.GetComponent<UIButton>();

        buttonRoot = rootGO.transform.FindChild("UITextLayer/UITextTitle").gameObject;
        popupTitle = buttonRoot.GetComponent<SpriteTextNew>();

        buttonRoot = rootGO.transform.FindChild("UITextLayer/UITextBody").gameObject;
        popupBody = buttonRoot.GetComponent<SpriteTextNew>();

        buttonRoot = rootGO.transform.FindChild("UITextLayer/UITextPrice").gameObject;
        priceText = buttonRoot.GetComponent<SpriteText>();

        buttonRoot = rootGO.transform.FindChild("UITextLayer/UITextCost").gameObject;
        costText = buttonRoot.GetComponent<SpriteText>();

        // Links the popup buttons into a controller navigation graph. Each callback name matches
        // that button's touch handler, so selecting with a controller calls the same method as a
        // tap.
        AddNavButton(leftButton.gameObject, null, new GameObject[1] { rightButton.gameObject }, null, null, "OnCancel", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(rightButton.gameObject, new GameObject[1] { leftButton.gameObject }, null, new GameObject[1] { closeButton.gameObject }, null, "OnConfirm", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(closeButton.gameObject, null, null, null, new GameObject[1] { rightButton.gameObject }, "OnDone", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        // Same navigation wiring for the offer-wall layer's three buttons.
        AddNavButton(leftBtnOW, null, new GameObject[1] { rightBtnOW }, new GameObject[1] { closeBtnOW }, null, "OnCancel", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(rightBtnOW, new GameObject[1] { leftBtnOW }, null, new GameObject[1] { closeBtnOW }, null, "OnConfirm", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(closeBtnOW, null, null, null, new GameObject[1] { rightBtnOW }, "OnDone", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        // The popup starts hidden; the show methods switch it back on.
        rootGO.SetActiveRecursively(false);
    }

    /// <summary>
    /// Shows the upgrade layer with a close button only. It leaves targetMono and tragetDone as the
    /// previous popup left them, and OnDone still sends tragetDone when both are set.
    /// </summary>
    public void ShowUpgradePopup()
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        UIManager.instance.LockInput();
        currentPopUp = PopupType.InfoPopup;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(false);
        // Turning off the text layer also hides the shared title, body, price and cost labels,
        // which sit under it.
        normalTextRoot.SetActiveRecursively(false);
        offerWall.SetActive(false);

        if (upgradeRoot != null)
        {
            upgradeRoot.SetActiveRecursively(true);
        }

        // A tap on the backdrop panel closes this popup through OnDone.
        panelButton.scriptWithMethodToInvoke = this;
        panelButton.methodToInvoke = "OnDone";
        closeButton.methodToInvoke = "OnDone";

        GameObject buttonRoot = null;
        SpriteTextNew buttonTextTemp = null;

        buttonRoot = upgradeRoot.transform.FindChild("UITextBody").gameObject;
        buttonTextTemp = buttonRoot.GetComponent<SpriteTextNew>();
        // Both strings come from language keys and are uppercased to match the other popups.
        buttonTextTemp.Text = Language.Get("lite_upgrade_text").ToUpper();

        buttonRoot = upgradeRoot.transform.FindChild("UITextTitle").gameObject;
        buttonTextTemp = buttonRoot.GetComponent<SpriteTextNew>();
        buttonTextTemp.Text = Language.Get("lite_upgrade_title").ToUpper();

        rightButton.gameObject.SetActiveRecursively(false);
        leftButton.gameObject.SetActiveRecursively(false);
        closeButton.Hide(false);

        // Controller navigation is set up only when a controller is active.
        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        if (PopUpController.onPopupOpen != null)
        {
            PopUpController.onPopupOpen();
        }

        // Runs ClearInput 0.04 s of scaled time later, separate from the 0.5 countdown that Update
        // runs.
        Invoke("ClearInput", 0.04f);
    }

    /// <summary>
    /// Single-message popup whose close button and backdrop both end in OnDone, which sends onDone
    /// to callBackScript when both are non-null.
    /// </summary>
    public void ShowInfoPopup(string titleText, string bodyText, MonoBehaviour callBackScript = null, string onDone = null, bool hideClose = false, bool forceEnglish = false)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        UIManager.instance.LockInput();
        currentPopUp = PopupType.InfoPopup;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(false);
        normalTextRoot.SetActiveRecursively(true);
        offerWall.SetActive(false);

        if (upgradeRoot != null)
        {
            upgradeRoot.SetActiveRecursively(false);
        }

        targetMono = callBackScript;
        tragetDone = onDone;

        panelButton.scriptWithMethodToInvoke = this;
        panelButton.methodToInvoke = "OnDone";
        // Resets the close handler, which a queued popup may have left as OnQueuedDone.
        closeButton.methodToInvoke = "OnDone";

        popupBody.Text = bodyText.ToUpper();
        popupTitle.Text = titleText.ToUpper();

        rightButton.gameObject.SetActiveRecursively(false);
        leftButton.gameObject.SetActiveRecursively(false);

        // With hideClose, back input is swallowed and OnDone returns early because the close
        // button is hidden, so only HidePopup closes this popup.
        canCancelPopus = !hideClose;

        if (hideClose)
        {
            closeButton.Hide(true);
        }
        else
        {
            closeButton.Hide(false);
        }

        priceText.Hide(true);
        costText.Hide(true);

        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        if (PopUpController.onPopupOpen != null)
        {
            PopUpController.onPopupOpen();
        }

        Invoke("ClearInput", 0.04f);
    }

    /// <summary>
    /// Ignored when no popup is showing; it does not check which kind is active, so the shared body
    /// label is replaced whenever isActive is true.
    /// </summary>
    public void UpdateInfoText(string bodyText)
    {
        if (isActive)
        {
            popupBody.Text = bodyText.ToUpper();
        }
    }

    /// <summary>
    /// Two-button query. Yes goes through OnConfirm to onYes, no goes through OnCancel to onNo, and
    /// there is no close button or backdrop dismissal.
    /// </summary>
    public void ShowYesNoPopup(string titleText, string bodyText, MonoBehaviour callBackScript, string onYes, string onNo = null, int price = 0, bool hasPrice = false, bool forceEnglish = false)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        UIManager.instance.LockInput();
        currentPopUp = PopupType.QueryPopUp;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(false);
        normalTextRoot.SetActiveRecursively(true);
        offerWall.SetActive(false);

        if (upgradeRoot != null)
        {
            upgradeRoot.SetActiveRecursively(false);
        }

        popupBody.Text = bodyText.ToUpper();
        popupTitle.Text = titleText.ToUpper();
        targetMono = callBackScript;
        targetLeftFunc = onNo;
        targetRightFunc = onYes;
        // A null receiver on the backdrop makes tapping outside the buttons do nothing, so the
        // user must pick one answer.
        panelButton.scriptWithMethodToInvoke = null;
        closeButton.gameObject.SetActiveRecursively(false);
        rightButton.gameObject.SetActiveRecursively(true);
        leftButton.gameObject.SetActiveRecursively(true);
        // BroadcastMessage reaches the button's children; DontRequireReceiver means children
        // without SetTextByForce are skipped silently.
        rightButton.BroadcastMessage("SetTextByForce", Language.Get("text_yes"), SendMessageOptions.DontRequireReceiver);
        leftButton.BroadcastMessage("SetTextByForce", Language.Get("text_no"), SendMessageOptions.DontRequireReceiver);

        if (hasPrice)
        {
            priceText.Hide(false);
            costText.Hide(false);
            costText.Text = Language.Get("speedshop_cost");
            // Formats with group separators and no decimals: a price of 12500 becomes " $12,500"
            // under a culture that groups with commas.
            priceText.Text = (" $" + price.ToString("N0"));
        }
        else
        {
            priceText.Hide(true);
            costText.Hide(true);
        }

        // Resets both buttons to the normal state so a highlight left from an earlier popup does
        // not carry over.
        leftButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        rightButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        leftButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
        rightButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);

        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        if (PopUpController.onPopupOpen != null)
        {
            PopUpController.onPopupOpen();
        }
        Invoke("ClearInput", 0.04f);
    }

    /// <summary>
    /// Shop and Cancel query that shows the price on the track text layer; the shared text layer
    /// stays off.
    /// </summary>
    public void ShowPurchasePopup(MonoBehaviour callBackScript, string onYes, string onNo, int price)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        UIManager.instance.LockInput();
        currentPopUp = PopupType.QueryPopUp;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(true);
        normalTextRoot.SetActiveRecursively(false);
        offerWall.SetActive(false);

        if (upgradeRoot != null)
        {
            upgradeRoot.SetActiveRecursively(false);
        }

        targetMono = callBackScript;
        targetLeftFunc = onNo;
        targetRightFunc = onYes;
        panelButton.scriptWithMethodToInvoke = null;
        closeButton.gameObject.SetActiveRecursively(false);
        rightButton.gameObject.SetActiveRecursively(true);
        leftButton.gameObject.SetActiveRecursively(true);

        rightButton.BroadcastMessage("SetTextByForce", Language.Get("text_shop").ToUpper(), SendMessageOptions.DontRequireReceiver);
        leftButton.BroadcastMessage("SetTextByForce", Language.Get("cancel").ToUpper(), SendMessageOptions.DontRequireReceiver);

        GameObject buttonRoot = trackTextRoot.transform.FindChild("UITextPrice").gameObject;
        // This local hides the priceText field, so the field's labels on the other layer are
        // untouched. The second assignment below reuses the local for the cost label.
        SpriteText priceText = buttonRoot.GetComponent<SpriteText>();
        priceText.Text = (" $" + price.ToString("N0"));

        buttonRoot = trackTextRoot.transform.FindChild("UITextCost").gameObject;
        priceText = buttonRoot.GetComponent<SpriteText>();
        priceText.Text = Language.Get("speedshop_cost");

        leftButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        rightButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        leftButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
        rightButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);

        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        if (PopUpController.onPopupOpen != null)
        {
            PopUpController.onPopupOpen();
        }
        Invoke("ClearInput", 0.04f);
    }

    /// <summary>
    /// Shows the offer wall. Its video button leads to onGetExp through OnCancel, its wall button
    /// to onSeeOffer through OnConfirm, and its close to OnDone. It does not lock UIManager input
    /// or schedule ClearInput, but isLocked still lets Update unlock input when the countdown ends.
    /// </summary>
    public void ShowRewardPopup(MonoBehaviour callBackMono, string onGetExp, string onSeeOffer)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        canCancelPopus = true;
        currentPopUp = PopupType.RewardPopup;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActive(false);
        normalTextRoot.SetActive(false);
        // The button and common layers are turned off here; the next show method's recursive
        // activation of rootGO turns them back on.
        buttonGO.SetActive(false);
        offerWall.SetActive(true);
        commonLayer.SetActive(false);
        // OnDone returns early while the close button is hidden, so it is un-hidden here to let
        // the offer wall's close button work.
        closeButton.Hide(false);


        if (upgradeRoot != null)
        {
            upgradeRoot.SetActiveRecursively(false);
        }

        targetMono = callBackMono;
        targetRightFunc = onSeeOffer;
        targetLeftFunc = onGetExp;

        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        if (PopUpController.onPopupOpen != null)
        {
            PopUpController.onPopupOpen();
        }
    }

    /// <summary>
    /// Like the yes/no popup, but the labels default to the confirm and cancel texts and the price
    /// labels are always hidden.
    /// </summary>
    public void ShowConfirmPopup(string titleText, string bodyText, MonoBehaviour callBackScript, string onConfirm, string onCancel = null, string confirmText = null)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        UIManager.instance.LockInput();
        currentPopUp = PopupType.QueryPopUp;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(false);
        normalTextRoot.SetActiveRecursively(true);
        offerWall.SetActive(false);
        if (upgradeRoot != null)
        {
            upgradeRoot.SetActiveRecursively(false);
        }
        popupTitle.Text = titleText.ToUpper();
        popupBody.Text = bodyText.ToUpper();
        targetMono = callBackScript;
        targetLeftFunc = onCancel;
        targetRightFunc = onConfirm;
        panelButton.scriptWithMethodToInvoke = null;
        closeButton.gameObject.SetActiveRecursively(false);
        rightButton.gameObject.SetActiveRecursively(true);
        leftButton.gameObject.SetActiveRecursively(true);


        priceText.Hide(true);
        costText.Hide(true);

        // A caller-supplied label replaces the default confirm text, uppercased like the rest.
        if (confirmText != null)
        {
            rightButton.BroadcastMessage("SetTextByForce", confirmText.ToUpper(), SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            rightButton.BroadcastMessage("SetTextByForce", Language.Get("confirm").ToUpper(), SendMessageOptions.DontRequireReceiver);
        }


        leftButton.BroadcastMessage("SetTextByForce", Language.Get("cancel").ToUpper(), SendMessageOptions.DontRequireReceiver);
        leftButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        rightButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        leftButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
        rightButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);


        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        if (PopUpController.onPopupOpen != null)
        {
            PopUpController.onPopupOpen();
        }
        Invoke("ClearInput", 0.04f);
    }

    /// <summary>
    /// Shows one queued entry. Close and backdrop go through OnQueuedDone, and the navigation
    /// callback is swapped too, so a controller select advances the queue in the same way.
    /// </summary>
    public void ShowQueuedInfoPopup(string titleText, string bodyText)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        UIManager.instance.LockInput();
        currentPopUp = PopupType.InfoPopup;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(false);
        normalTextRoot.SetActiveRecursively(true);
        offerWall.SetActive(false);

        if (upgradeRoot != null)
        {
            upgradeRoot.SetActiveRecursively(false);
        }

        panelButton.scriptWithMethodToInvoke = this;
        panelButton.methodToInvoke = "OnQueuedDone";
        closeButton.methodToInvoke = "OnQueuedDone";
        ChangeNavCallBack(closeButton.gameObject, "OnQueuedDone");
        popupTitle.Text = titleText.ToUpper();
        popupBody.Text = bodyText.ToUpper();
        closeButton.gameObject.SetActiveRecursively(true);
        closeButton.Hide(false);
        rightButton.gameObject.SetActiveRecursively(false);
        leftButton.gameObject.SetActiveRecursively(false);


        priceText.Hide(true);
        costText.Hide(true);

        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        if (PopUpController.onPopupOpen != null)
        {
            PopUpController.onPopupOpen();
        }
        Invoke("ClearInput", 0.04f);
    }

    /// <summary>
    /// Only stores the entry; nothing is shown until ShowQueuedPopup. A null title or body throws
    /// in QueuedPopup's ToUpper.
    /// </summary>
    public void AddQueuedInfoPopup(string titleText, string bodyText)
    {
        QueuedPopup temp = new QueuedPopup(titleText, bodyText);
        queuedInfo.Add(temp);
    }

    /// <summary>
    /// Example: with A and B queued, the first call shows A and leaves [B]. Closing A shows B
    /// through OnQueuedDone, and closing B reaches OnDone, which sends ondone once. With an empty
    /// queue, ondone is sent at once.
    /// </summary>
    public void ShowQueuedPopup(MonoBehaviour callBackScript, string ondone)
    {
        if (queuedInfo.Count > 0)
        {
            QueuedPopup temp = queuedInfo[0];
            queuedInfo.RemoveAt(0);
            ShowQueuedInfoPopup(temp.title, temp.body);
            // Set after the show call, which does not touch the receiver fields, so OnDone at the
            // end of the chain uses them.
            targetMono = callBackScript;
            tragetDone = ondone;
        }
        else if (callBackScript != null && ondone != null)
        {
            // Unlike OnDone, this call tolerates a receiver that lacks the method.
            callBackScript.SendMessage(ondone, SendMessageOptions.DontRequireReceiver);
        }
    }

    public bool IsPopupActive()
    {
        return isActive;
    }

    /// <summary>
    /// A blocking popup (canCancelPopus false) still marks the back event dirty, so the screen
    /// underneath never sees it. Reward popups and the no-popup state go through OnDone, info
    /// popups through the close button's handler, and every other type through OnCancel, so back
    /// on a query popup reports the "no" choice.
    /// </summary>
    protected override void OnControllerBack(ref eInputEvent evt)
    {
        if (!evt.isDirty && canCancelPopus)
        {
            if (IsPopupActive())
            {
                evt.isDirty = true;
                PlaySoundById(UISound.BACK_SOUND);

                if (currentPopUp == PopupType.RewardPopup || currentPopUp == PopupType.NoPopUp)
                {
                    OnDone();
                }
                else if (currentPopUp == PopupType.InfoPopup && (upgradeRoot == null || !upgradeRoot.activeSelf))
                {
                    // Sent to this component, so it runs OnDone or OnQueuedDone, whichever the
                    // last show method put on the close button.
                    SendMessage(closeButton.methodToInvoke);
                }
                else
                {
                    OnCancel();
                }
            }
        }
        else if (!canCancelPopus)
        {
            evt.isDirty = true;
        }
    }

    protected override void OnEnableImpl()
    {
        // Subscribes the navigation, OK, update, cancel and device-back events while enabled;
        // cancel and device back share one handler.
        RRInput.Instance.BindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
        RRInput.Instance.BindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
        RRInput.Instance.BindUpdateEvent(new RRControllerBase.RRControllerBaiscEvent(OnControllerUpdate));
        RRInput.Instance.BindCancelEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.BindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
    }

    protected override void OnDisableImpl()
    {
        // The fresh delegates compare equal to the ones bound in OnEnableImpl because they wrap
        // the same method on the same instance.
        RRInput.Instance.UnbindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
        RRInput.Instance.UnbindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
        RRInput.Instance.UnbindUpdateEvent(new RRControllerBase.RRControllerBaiscEvent(OnControllerUpdate));
        RRInput.Instance.UnbindCancelEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.UnbindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
    }

    /// <summary>
    /// Advances the queue on each close; only after the last entry does it restore OnDone as the
    /// navigation callback and close for real.
    /// </summary>
    private void OnQueuedDone()
    {
        if (queuedInfo.Count > 0)
        {
            QueuedPopup info = queuedInfo[0];
            queuedInfo.RemoveAt(0);
            ShowQueuedInfoPopup(info.title, info.body);
            UISoundController.GetInstance().PlaySoundById(UISound.OVERLAY_CLOSE);
        }
        else
        {
            ChangeNavCallBack(closeButton.gameObject, "OnDone");
            OnDone();
        }
    }

    /// <summary>
    /// Closes without sound, callback or onPopupDone, and ignores the hidden-close guard, so it is
    /// the way to remove a hideClose info popup.
    /// </summary>
    public void HidePopup()
    {
        isActive = false;
        canCancelPopus = true;
        currentPopUp = PopupType.NoPopUp;
        panelButton.scriptWithMethodToInvoke = null;
        rootGO.SetActiveRecursively(false);
    }

    public void OnDone()
    {
        // A hidden close button means the popup is not dismissable, so taps, back and select that
        // reach OnDone do nothing.
        if (closeButton.IsHidden())
        {
            return;
        }
        Debug.Log("OnDone---->>>");
        isActive = false;
        canCancelPopus = true;
        currentPopUp = PopupType.NoPopUp;
        panelButton.scriptWithMethodToInvoke = null;
        // State is cleared before the callback, so a callback that opens another popup keeps that
        // popup's new state; onPopupDone still fires afterwards.
        rootGO.SetActiveRecursively(false);

        if (targetMono != null && tragetDone != null)
        {
            // SendMessage without options expects targetMono to have the method; Unity logs an
            // error if it does not.
            targetMono.SendMessage(tragetDone);
        }
        UISoundController.GetInstance().PlaySoundById(UISound.OVERLAY_CLOSE);

        if (PopUpController.onPopupDone != null)
        {
            PopUpController.onPopupDone();
        }
    }

    /// <summary>
    /// Reached from the right button, the offer-wall button or controller select. It plays no close
    /// sound here.
    /// </summary>
    private void OnConfirm()
    {
        isActive = false;
        canCancelPopus = true;
        currentPopUp = PopupType.NoPopUp;
        Debug.Log("OnConfirm");
        rootGO.SetActiveRecursively(false);
        if (targetMono != null && targetRightFunc != null)
        {
            // Requires a receiver, unlike OnCancel, which passes DontRequireReceiver.
            targetMono.SendMessage(targetRightFunc);
        }
        if (PopUpController.onPopupDone != null)
        {
            PopUpController.onPopupDone();
        }
    }

    /// <summary>
    /// Also used by controller back for query popups and the upgrade popup, so back counts as the
    /// "no" or cancel answer.
    /// </summary>
    public void OnCancel()
    {
        isActive = false;
        canCancelPopus = true;
        currentPopUp = PopupType.NoPopUp;
        Debug.Log("OnCancel---->>>");
        rootGO.SetActiveRecursively(false);
        if (targetMono != null && targetLeftFunc != null)
        {
            targetMono.SendMessage(targetLeftFunc, SendMessageOptions.DontRequireReceiver);
        }
        if (PopUpController.onPopupDone != null)
        {
            PopUpController.onPopupDone();
        }
        UISoundController.GetInstance().PlaySoundById(UISound.BACK_SOUND);
    }

    /// <summary>
    /// Counts down a fixed step per frame, independent of frame time and timeScale; see INPUT_BLOCK
    /// for the resulting frame count.
    /// </summary>
    public override void Update()
    {
        if (isLocked)
        {
            m_timeLeft -= 0.0333f;
            if (m_timeLeft < 0f)
            {
                isLocked = false;
                UIManager.instance.UnlockInput(false);
            }
        }
    }

    /// <summary>
    /// Called by Invoke from the show methods and lifts UIManager's input lock early.
    /// </summary>
    private void ClearInput()
    {
        UIManager.instance.ClearInputLock();
    }

    /// <summary>
    /// Navigation and selection are handled only while a popup is showing.
    /// </summary>
    protected override bool CanBeActiveNav()
    {
        return IsPopupActive();
    }

    protected override void OnItemSelect(ref eInputEvent evt)
    {
        if (!evt.isDirty && CanUseCaurrentNav && CanBeActiveNav())
        {
            evt.isDirty = true;
            Debug.Log("OnItemSelect-> " + currentPopUp);

            if (currentPopUp == PopupType.NoPopUp)
            {
                if (!closeButton.IsHidden())
                {
                    // Invoke runs on scaled time and would not fire while timeScale is zero or
                    // below, so the handler is called at once in that case.
                    if (Time.timeScale <= 0)
                    {
                        SendMessage("OnDone");
                    }
                    else
                    {
                        Invoke("OnDone", 0.2f);
                    }
                }
            }
            else if (currentNav != null)
            {
                if (Time.timeScale <= 0)
                {
                    SendMessage(currentNav.callBack);
                }
                else
                {
                    // callBack is the method name given to AddNavButton or ChangeNavCallBack, such
                    // as OnConfirm, and runs 0.2 s of scaled time later.
                    Invoke(currentNav.callBack, 0.2f);
                }
            }
        }
    }

    /// <summary>
    /// Moves the highlight to the neighbour in the given direction. When there is no usable current
    /// item, it falls back to FindNextNav.
    /// </summary>
    protected override void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {
        if (CanBeActiveNav())
        {
            if (CanUseCaurrentNav)
            {
                UIButtonNavigation Nav = GetNavigationObject(currentNav.owner, direction);
                if (Nav != null)
                {
                    // Un-highlights the old owner before highlighting the new one, so only one
                    // button appears selected.
                    SetUIControlState(currentNav.owner, false);
                    currentNav = Nav;
                    SetUIControlState(currentNav.owner, true);
                }
                else
                {
                    Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
                }
            }
            else
            {
                FindNextNav();
            }
        }
    }

    /// <summary>
    /// On resume, any input lock left over from before the pause is cleared.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            UIManager.instance.ClearInputLock();
        }
    }

    public delegate void PopupEventHandler();

    /// <summary>
    /// Queued title and body, uppercased once when the entry is created.
    /// </summary>
    private struct QueuedPopup
    {
        public QueuedPopup(string title, string body)
        {
            this.title = title.ToUpper();
            this.body = body.ToUpper();
        }

        public string title;
        public string body;
    }
}
