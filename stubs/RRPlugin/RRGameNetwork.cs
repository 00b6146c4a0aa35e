// Stand-in for the RR plug-in's game network (leaderboards, achievements): never signed in; a
// login ends at once in OnNotAuthenticatedEvent, and scores are not sent.
using System;

namespace RRPlugin
{
	public class RRGameNetwork
	{
		public static event Action OnLoggedInEvent;
		public static event Action OnNotAuthenticatedEvent;

		public void Login()
		{
			if (OnNotAuthenticatedEvent != null)
				OnNotAuthenticatedEvent();
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void ReportLeaderboardScore(long aScore, string aLeaderboardId)
		{
		}

		public void ShowLeaderboard(string aLeaderboardId)
		{
		}

		public void ResetAchievements()
		{
		}
	}
}
