using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A cash bonus for the first race result of each calendar day (device local time): the result
/// screen asks for it, and the first time on a new day it is granted, shown in an info popup and
/// the day marked as rewarded.
/// </summary>
public class DriftDailyReward
{
	private static int REWARD_AMOUNT = 500;

	private static string KEY_LAST_REWARD_DAY = "KEY_DAILYREWARD_LAST_DAY";

	/// <summary>
	/// The bonus if today's is still due, else 0. When it is granted, the popup calls back
	/// callbackMethod on caller once closed; when not, nothing is called back.
	/// </summary>
	public static int TryConsumeReward(MonoBehaviour caller, string callbackMethod)
	{
		string today = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
		if (PlayerPrefsExt.GetString(KEY_LAST_REWARD_DAY, string.Empty) == today)
		{
			return 0;
		}

		PlayerPrefsExt.SetString(KEY_LAST_REWARD_DAY, today);
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("popup_daily_reward_title"),
			string.Format(Language.Get("popup_daily_reward_text"), REWARD_AMOUNT.ToString("N0")),
			caller, callbackMethod);
		return REWARD_AMOUNT;
	}
}
