// Stand-in for the RR plug-in's social services, RRTwitter, RRFacebook and RRMail: never signed in.
// A Twitter login or post fails at once (its failed event); Facebook and mail answer nothing.
using System;

namespace RRPlugin
{
	public class RRTwitter
	{
		public static event Action<string> OnLoginSucceededEvent;
		public static event Action<string> OnLoginFailedEvent;
		public static event Action<object> OnRequestDidFinishEvent;
		public static event Action<string> OnRequestDidFailEvent;

		private const string c_notSignedIn = "not signed in";

		public void Init(string aConsumerKey, string aConsumerSecret)
		{
		}

		public bool IsLoggedIn()
		{
			return false;
		}

		public void Login()
		{
			if (OnLoginFailedEvent != null)
				OnLoginFailedEvent(c_notSignedIn);
		}

		public void Logout()
		{
		}

		public void PostStatusUpdate(string aStatus)
		{
			if (OnRequestDidFailEvent != null)
				OnRequestDidFailEvent(c_notSignedIn);
		}
	}

	public class RRFacebook
	{
		public bool IsSessionValid()
		{
			return false;
		}

		public void LoginWithReadPermissions(string[] aPermissions)
		{
		}

		public void Logout()
		{
		}

		public void RetrieveFacebookEmail()
		{
		}

		public void ShareImagePost(string aMessage, string aImageUrl, string aLinkUrl)
		{
		}
	}

	public class RRMail
	{
		public static event Action OnEmailSharedSucceededEvent;

		public void SharePost(string aSubject, string aBody)
		{
		}
	}
}
