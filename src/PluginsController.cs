/*
 * Sets up the game's third-party plugins once and keeps a static handle to itself across scenes.
 * Initialize is a coroutine: it waits a frame, then sets up ad mediation (skipped on TV devices),
 * the Twitter plugin, in-app purchases, game network login, a review prompt and crash reporting,
 * and finally sets hasInitialized. After that, Update keeps asking for the purchase product list
 * until it arrives, with a limited number of requests spaced apart.
 */
using UnityEngine;
using System.Collections;

public class PluginsController : MonoBehaviour 
{	
    public static bool AndroidFBisActive = false;
    
	/// <summary>
	/// Static, so a second Initialize run in the same process skips all setup.
	/// </summary>
	public static bool hasInitialized = false;
    /// <summary>
    /// Update requests the product list at most 10 times, at least 5 unscaled seconds apart; the
    /// first request can come 5 seconds after Initialize sets the start time.
    /// </summary>
    private const float PRODUCT_LIST_REQUEST_DELTA = 5.0f;
    private const int PRODUCT_LIST_REQUEST_MAX_COUNT = 10;

    private float m_lastProductListRequestTime;
    private int m_productListRequestCount;

    public static PluginsController INSTANCE;

    public bool showVersionPopup = false;
	
		void Awake()
		{
			// If several instances wake, the most recent Awake wins.
			INSTANCE = this;
			DontDestroyOnLoad(this.gameObject);
		}

		void Start()
		{	
			RRPlugin.RRGameNetwork.OnLoggedInEvent += playerAuthenticated;
			RRPlugin.RRVersionCheck.ShowPopup += new System.Action(OnShowVersionCheckPopup);		
		}
		
		void OnVersionCheckShowPopup()
		{
			
		}
		
		public IEnumerator Initialize() 
		{
			// Yielding 0 puts off the setup by one frame.
			yield return 0;
			if(!hasInitialized)
			{											
				if (!RREtcetera.IsGoogleTV() && !RREtcetera.IsAmazonTV())
				{
					RRMediation.RRMediationController mediationController = RRPlugin.RRPlugins.GetInstance().MediationController;
	                mediationController.AddMediator(RRMediation.eMediator.ADMOB, RRPlugin.PluginDatabase.Instance.AdMobDataHashtable);
	                mediationController.AddMediator(RRMediation.eMediator.FYBER, RRPlugin.PluginDatabase.Instance.FyberDataHashtable);
	                mediationController.AddMediator(RRMediation.eMediator.MOPUB, RRPlugin.PluginDatabase.Instance.MoPubDataHashtable);
	                mediationController.AddMediator(RRMediation.eMediator.AMAZON, RRPlugin.PluginDatabase.Instance.AmazonDataHashtable);
	                mediationController.StartMediation(RRPlugin.PluginDatabase.Instance.MediationURL);
				}
				
				if (CONST.APP_TYPE == eAppType.full){
                    RRMediation.RRMediationController.IsFullVersion = true;
                }

                RRPlugin.RRPlugins.GetInstance().Twitter.Init(RRPlugin.PluginDatabase.Instance.Twitter.ConsumerKey, RRPlugin.PluginDatabase.Instance.Twitter.ConsumerSecret);

                RRPlugin.RRPlugins.GetInstance().IAP.Initialize();           
				RRPlugin.RRPlugins.GetInstance().GameNetwork.Login();
                                
                m_lastProductListRequestTime = Time.unscaledTime;

                // Show Review App Popup
                if (!RREtcetera.IsGoogleTV() && !RREtcetera.IsAmazonTV())
                {
                    // The review prompt appears only when APP_RUN_COUNT equals SHOW_POP_UP_AFTER
                    // exactly.
                    if (CONST.APP_RUN_COUNT == CONST.SHOW_POP_UP_AFTER)
                    {
						Prime31.EtceteraAndroid.askForReviewNow(Language.Get("popup_rate_title"), Language.Get("popup_rate_message"), false);
                    }
                }

                // Crash reporting is turned on only when a crash reporting id is configured.
                if (!string.IsNullOrEmpty(RRPlugin.PluginDatabase.Instance.UnityCrashPUID))
                {
                    RRPlugin.RRPlugins.GetInstance().EnableUnityCrashReporting(RRPlugin.PluginDatabase.Instance.UnityCrashPUID, RR_BuildInfo.RRBuildInfo.GetInfo().GameVersion, RRPlugin.RRSystemInfo.deviceUniqueIdentifier);
                }

                hasInitialized = true;
                ScheduleLocalNotification();
			}
		}
	    private void OnShowVersionCheckPopup()
		{
			showVersionPopup = true;
		}
	
	void Update()
	{
	    // Unscaled time keeps the spacing steady while the game is paused or slowed; requests stop
	    // once a list exists or the count is used up.
	    if (m_productListRequestCount < PRODUCT_LIST_REQUEST_MAX_COUNT && RRPlugin.RRPlugins.GetInstance().IAP.HasInitialized() && !RRPlugin.RRPlugins.GetInstance().IAP.HasProductList &&
			Time.unscaledTime > m_lastProductListRequestTime + PRODUCT_LIST_REQUEST_DELTA)
		{
            UnityEngine.Debug.LogWarning("Still no product list available! SendProductListRequest");
	        m_productListRequestCount++;
            m_lastProductListRequestTime = Time.unscaledTime;
            RRPlugin.RRPlugins.GetInstance().IAP.SendProductListRequest();
			}
        
    }
	
	/// <summary>
	/// Going to the background schedules notifications, as the end of Initialize does.
	/// </summary>
	void OnApplicationPause( bool pauseStatus ) {
        if(pauseStatus)
		{
			ScheduleLocalNotification();
		}
    }
	#region private
	private void playerAuthenticated()
	{
	}
	
	private void ScheduleLocalNotification()
	{
	}
	
	#endregion
}
