using UnityEngine;

/// <summary>
/// Sends targetMessage to targetListener when the screen is touched or clicked (the intro's skip).
/// </summary>
public class TouchToSkip : MonoBehaviour
{
	public GameObject targetListener;
	public string targetMessage;

	private void Update()
	{
		if( targetListener == null || string.IsNullOrEmpty( targetMessage ) )
		{
			return;
		}

		if( RRInput.TouchBegan() )
		{
			targetListener.SendMessage( targetMessage );
		}
	}
}
