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

		bool touched = Input.GetMouseButtonDown( 0 );
		for( int i = 0; i < Input.touchCount && !touched; ++i )
		{
			touched = Input.GetTouch( i ).phase == TouchPhase.Began;
		}

		if( touched )
		{
			targetListener.SendMessage( targetMessage );
		}
	}
}
