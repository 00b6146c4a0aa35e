/*
 * Acts as a static event hub: Awake stores the latest instance in INSTANCE and renames its
 * GameObject to the type name, and each public method raises its matching static event, skipping
 * it when no handler is subscribed.
 */
using System;
using UnityEngine;

/// <summary>
/// Game notification.
/// </summary>
public class GameNotification : MonoBehaviour
{
	public static GameNotification INSTANCE = null;
	
	public static event Action<int> scoreUpdate;
	public static event Action<int> comboFinish;
	public static event Action<int> damageUpdate;
	public static event Action      offTheTrack;
	
	void Awake ()
	{		
		INSTANCE = this;
		name = this.GetType().ToString();
	}
	
	public void ScoreUpdate(int score)
	{		
		if(scoreUpdate != null)
		{
			scoreUpdate(score);
		}
	}
	
	public void ComboFinish(int comboValue)
	{		
		if(comboFinish != null)
		{
			comboFinish(comboValue);
		}
	}
	
	public void DamageUpdate(int dmgAmount)
	{		
		if(damageUpdate != null)
		{
			damageUpdate(dmgAmount);
		}
	}
	
	public void OffTheTrack()
	{
		if(offTheTrack != null)
		{
			offTheTrack();
		}
	}
}
