// Stand-in for the RR plug-in set's entry point, RRPlugins: one instance holding the plug-ins the
// game calls (store, social, game network, analytics, busy indicator, permissions, mediation).
// None of them reaches a device service; each answers as the stand-in files say.
namespace RRPlugin
{
	public class RRPlugins
	{
		private static RRPlugins s_instance;

		private RRIAP m_iap = new RRIAP();
		private RRTwitter m_twitter = new RRTwitter();
		private RRFacebook m_facebook = new RRFacebook();
		private RRMail m_mail = new RRMail();
		private RRGameNetwork m_gameNetwork = new RRGameNetwork();
		private RRAnalytics m_analytics = new RRAnalytics();
		private RRActivityView m_activityView = new RRActivityView();
		private RRAppPermission m_appPermission = new RRAppPermission();

		public static RRPlugins GetInstance()
		{
			if (s_instance == null)
				s_instance = new RRPlugins();
			return s_instance;
		}

		public RRIAP IAP
		{
			get { return m_iap; }
		}

		public RRTwitter Twitter
		{
			get { return m_twitter; }
		}

		public RRFacebook Facebook
		{
			get { return m_facebook; }
		}

		public RRMail Mail
		{
			get { return m_mail; }
		}

		public RRGameNetwork GameNetwork
		{
			get { return m_gameNetwork; }
		}

		public RRAnalytics Analytics
		{
			get { return m_analytics; }
		}

		public RRActivityView ActivityView
		{
			get { return m_activityView; }
		}

		public RRAppPermission AppPermission
		{
			get { return m_appPermission; }
		}

		public RRMediation.RRMediationController MediationController
		{
			get { return RRMediation.RRMediationController.INSTANCE; }
		}

		// No crash reporter here: nothing is sent.
		public void EnableUnityCrashReporting(string aProjectId, string aGameVersion, string aDeviceId)
		{
		}
	}
}
