using UnityEngine;

/// <summary>
/// The HUD's touch-control layout (INSTANCE, on the HUD view). The hand controls' holders (the
/// objects the controllers measure their touch areas around) sit where the view places them for the
/// right-hand layout, mirrored for the left-hand one, or where the player dragged them in the pause
/// menu's change-position panel (uiEditState), which is saved; their sprites show at the opacity
/// setting.
/// </summary>
public class UIEditModeHandler : MonoBehaviour
{
	public static UIEditModeHandler INSTANCE = null;

	private const string KEY = "UI_EDIT_MODE_";

	/// <summary>
	/// While edited the controls are drawn this much nearer the camera, in front of the pause menu.
	/// </summary>
	private const float FRONT_Z = -10f;

	/// <summary>
	/// A touch this near a control (in the UI camera's units) picks it up.
	/// </summary>
	private const float PICK_DISTANCE = 100f;

	private static string[] c_arControlNames = {
		"HUD_THROTTLE_A", "HUD_THROTTLE_B", "HUD_REVERSE_A", "HUD_REVERSE_B",
		"HUD_GAS", "HUD_GAS_REVERSE", "HUD_EBRAKE", "HUD_STEERING" };

	/// <summary>
	/// True while the pause menu's change-position panel lets the player drag the controls.
	/// </summary>
	public bool uiEditState = false;

	private Transform[] m_controls = new Transform[ c_arControlNames.Length ];
	private Vector3[] m_defaultPositions = new Vector3[ c_arControlNames.Length ];
	private Transform m_dragged = null;

	private void Awake()
	{
		INSTANCE = this;

		for( int i = 0; i < c_arControlNames.Length; ++i )
		{
			m_controls[ i ] = transform.FindChild( c_arControlNames[ i ] );
			if( m_controls[ i ] )
			{
				m_defaultPositions[ i ] = m_controls[ i ].localPosition;
			}
		}
	}

	private void OnDestroy()
	{
		if( INSTANCE == this )
		{
			INSTANCE = null;
		}
	}

	public void InitializeEditMode()
	{
		uiEditState = false;
		InitializeUI();
	}

	/// <summary>
	/// The controls go to their saved places (else the layout's) at the set opacity.
	/// </summary>
	public void InitializeUI()
	{
		for( int i = 0; i < m_controls.Length; ++i )
		{
			if( m_controls[ i ] )
			{
				Vector3 position = GetDefaultPosition( i );
				position.x = PlayerPrefsExt.GetFloat( KEY + c_arControlNames[ i ] + "_X", position.x );
				position.y = PlayerPrefsExt.GetFloat( KEY + c_arControlNames[ i ] + "_Y", position.y );
				m_controls[ i ].localPosition = position;
			}
		}

		SetOpacity( GAME_SETTINGS.HUDOpcacity );
	}

	/// <summary>
	/// The layout changed sides: every control moves to the other side, mirrored.
	/// </summary>
	public void ChangeHandPosition()
	{
		for( int i = 0; i < m_controls.Length; ++i )
		{
			if( m_controls[ i ] )
			{
				Vector3 position = m_controls[ i ].localPosition;
				m_controls[ i ].localPosition = new Vector3( -position.x, position.y, position.z );
			}
		}

		SavePositions();
	}

	public void ResetToDefaultHandPosition()
	{
		for( int i = 0; i < m_controls.Length; ++i )
		{
			if( m_controls[ i ] )
			{
				m_controls[ i ].localPosition = GetDefaultPosition( i );
				PlayerPrefsExt.DeleteKey( KEY + c_arControlNames[ i ] + "_X" );
				PlayerPrefsExt.DeleteKey( KEY + c_arControlNames[ i ] + "_Y" );
			}
		}
	}

	public void SetFrontUI()
	{
		for( int i = 0; i < m_controls.Length; ++i )
		{
			if( m_controls[ i ] )
			{
				Vector3 position = m_controls[ i ].localPosition;
				m_controls[ i ].localPosition = new Vector3( position.x, position.y, FRONT_Z );
			}
		}
	}

	/// <summary>
	/// Editing is over: the controls go back behind the menu and their places are kept.
	/// </summary>
	public void SetBackUI()
	{
		m_dragged = null;
		for( int i = 0; i < m_controls.Length; ++i )
		{
			if( m_controls[ i ] )
			{
				Vector3 position = m_controls[ i ].localPosition;
				m_controls[ i ].localPosition = new Vector3( position.x, position.y, m_defaultPositions[ i ].z );
			}
		}

		SavePositions();
	}

	/// <summary>
	/// min shows the controls at a fifth of full opacity, max at full.
	/// </summary>
	public void SetOpacity( eOpacitySettings opacity )
	{
		float alpha = ( (int)opacity + 1 ) / (float)eOpacitySettings.qty;
		for( int i = 0; i < m_controls.Length; ++i )
		{
			if( m_controls[ i ] )
			{
				foreach( SpriteRoot sprite in m_controls[ i ].gameObject.GetComponentsInChildren<SpriteRoot>( true ) )
				{
					sprite.SetColor( new Color( sprite.color.r, sprite.color.g, sprite.color.b, alpha ) );
				}
			}
		}
	}

	/// <summary>
	/// In edit mode a touch picks up the nearest control and drags it.
	/// </summary>
	private void Update()
	{
		if( !uiEditState || Input.touchCount == 0 )
		{
			m_dragged = null;
			return;
		}

		Touch touch = Input.GetTouch( 0 );
		Camera uiCamera = HUDController.GetInstance().UICamera;
		Vector3 point = new Vector3( ( touch.position.x / Screen.width * 2f - 1f ) * uiCamera.orthographicSize * uiCamera.aspect,
			( touch.position.y / Screen.height * 2f - 1f ) * uiCamera.orthographicSize, 0f );

		if( touch.phase == TouchPhase.Began )
		{
			float nearest = PICK_DISTANCE;
			foreach( Transform control in m_controls )
			{
				if( control && control.gameObject.activeInHierarchy )
				{
					float distance = Vector2.Distance( new Vector2( control.position.x, control.position.y ), new Vector2( point.x, point.y ) );
					if( distance < nearest )
					{
						nearest = distance;
						m_dragged = control;
					}
				}
			}
		}
		else if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
		{
			m_dragged = null;
		}
		else if( m_dragged )
		{
			m_dragged.position = new Vector3( point.x, point.y, m_dragged.position.z );
		}
	}

	private Vector3 GetDefaultPosition( int index )
	{
		Vector3 position = m_defaultPositions[ index ];
		if( GAME_SETTINGS.HUDLayout == eHUDLayout.layout_left )
		{
			position.x = -position.x;
		}
		return position;
	}

	private void SavePositions()
	{
		for( int i = 0; i < m_controls.Length; ++i )
		{
			if( m_controls[ i ] )
			{
				PlayerPrefsExt.SetFloat( KEY + c_arControlNames[ i ] + "_X", m_controls[ i ].localPosition.x );
				PlayerPrefsExt.SetFloat( KEY + c_arControlNames[ i ] + "_Y", m_controls[ i ].localPosition.y );
			}
		}
	}
}
