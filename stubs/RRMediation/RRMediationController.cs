// Stand-in for the RR ad mediation (RRMediationController and its kinds): like the plug-in where no
// ad network runs, it is not implemented (IsImplemented, IsVaild false) and shows no ads; it
// offers rewarded video but never has one: a video request or show ends at once in
// videoAdRequestFailedEevent, an offer wall in offerRequestFailedEevent. It never rewards.
using System;
using System.Collections;

namespace RRMediation
{
	public enum eMediator
	{
		ADMOB,
		FYBER,
		MOPUB,
		AMAZON
	}

	public enum eSceneAdSize
	{
		IAB_BANNER,
		IAB_LEADERBOARD
	}

	public class RRMediationController
	{
		public static RRMediationController INSTANCE = new RRMediationController();

		public static bool IsFullVersion;

		public event Action fullscreenAdClosedEvent;
		public event Func<eSceneAdSize> getBannerTypeForScene;
		public event Action<int> rewardReceivedEvent;
		public event Action pendingRewardReceivedEvent;
		public event Action videoAdReadyEevent;
		public event Action videoAdRequestFailedEevent;
		public event Action videoAdRequestCancelledEvent;
		public event Action offerRequestFailedEevent;
		public event Action offerRequestFinishedEevent;

		public int RewardAmount;

		public static bool IsVaild()
		{
			return false;
		}

		public bool IsImplemented()
		{
			return false;
		}

		public void AddMediator(eMediator aMediator, Hashtable aSettings)
		{
		}

		public void StartMediation(string aUrl)
		{
		}

		public void ShowBannerAd()
		{
		}

		public void CloseBannerAd()
		{
		}

		public bool ShowFullScreenAd()
		{
			return false;
		}

		public void ShowFullScreenMediumAd()
		{
		}

		public void CloseFullScreenAd()
		{
		}

		public bool IsInterstitialOrVideoShowing()
		{
			return false;
		}

		public bool HasRewardSupport()
		{
			return true;
		}

		public bool IsVideoAdLoaded()
		{
			return false;
		}

		public void RequestRichMedia(bool aShowWhenReady)
		{
			VideoFailed();
		}

		public void ShowVideoAd()
		{
			VideoFailed();
		}

		public void RequestOffer()
		{
		}

		public void ShowOffer()
		{
			if (offerRequestFailedEevent != null)
				offerRequestFailedEevent();
		}

		private void VideoFailed()
		{
			if (videoAdRequestFailedEevent != null)
				videoAdRequestFailedEevent();
		}
	}
}
