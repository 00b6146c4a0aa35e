/*
 * Drives the HUD minimap: Start picks the track's map image, hides both markers and measures the
 * world area between two scene locators, then LateUpdate moves and rotates each marker to follow
 * its car. Car transforms are fetched from GameController until found, so a marker starts moving
 * on the frame after its car appears. The opponent marker follows only in play modes with an
 * opponent and is hidden otherwise.
 */
using UnityEngine;

/// <summary>
/// Controling the behavior of the minimap
/// </summary>
public class minimapController : MonoBehaviour 
{	
	//---------------------------------------------------------------
	// Private
	//---------------------------------------------------------------
	// Which minimap to show
	private UIStateToggleBtn miniMap;
	
	private GameObject positionMarker;
	
	private GameObject opponentMarker;
	
	/// <summary>
	/// Scene locators for the world corners that map onto the minimap; if either is missing,
	/// markers still rotate but are never moved.
	/// </summary>
	private Transform locatorNW;
	
	private Transform locatorSE;
	
	/// <summary>
	/// World extents between the locators on x and z, used to turn a car's offset into a fraction
	/// of the map.
	/// </summary>
	private float mapWidth;
	
	private float mapHeight;

	private Transform carTransform;
	
	private Transform opponentTransform;

	//---------------------------------------------------------------
	// on Start()
	//---------------------------------------------------------------
	void Start () 
	{
		//---------------------------------------------------------------
		// Get reference to the necessary object from the scene
		//---------------------------------------------------------------
		GameObject miniMapObj = GameUtil.FindChildByName(gameObject, "HUD_MINI_MAP");
		
		miniMap = miniMapObj.GetComponent<UIStateToggleBtn>();
		// Make sure the minimap change does not accept user control
		miniMap.controlIsEnabled = false;
		// Show the corresponding minimap
		miniMap.SetToggleState((int)(CONST.TRACK_TYPE));
		
		positionMarker = GameUtil.FindChildByName(gameObject, "HUD_MINIMAP_POSITION_MARKER");
		
		opponentMarker = GameUtil.FindChildByName(gameObject, "HUD_MINIMAP_OPPONENT_MARKER");
		
		// Hide the marker
		positionMarker.SetActiveRecursively(false);
		
		opponentMarker.SetActiveRecursively(false);
		
		GameObject nw = GameObject.Find("locator_nw");
		if (nw)
		{
			locatorNW = nw.transform;
		}
		
		GameObject se = GameObject.Find("locator_se");
		if (se)
		{
			locatorSE = se.transform;
		}
		
		if (locatorNW && locatorSE)
		{
			mapWidth = Mathf.Abs(locatorSE.position.x - locatorNW.position.x);
			
			mapHeight = Mathf.Abs(locatorSE.position.z- locatorNW.position.z);
		}
	}
	
	//---------------------------------------------------------------
	// on LateUpdate()
	//---------------------------------------------------------------
	void LateUpdate () 
	{
		if (carTransform)
		{
			// Different depth offsets put the two markers at different z values.
			UpdateMarker(ref positionMarker, ref carTransform, 0.25f);
		}
		else if (GameController.GetInstance() && GameController.GetInstance().GetPlayer())
		{
			carTransform = GameController.GetInstance().GetPlayer().transform;
		}
		
		if (GameManager.Instance.IsPlaymodeWithOpponent())
		{
			if (opponentTransform)
			{
				UpdateMarker(ref opponentMarker, ref opponentTransform, 0.24f);
			}
			else if (GameController.GetInstance())
			{
				// An AI car is taken before a remote car when both exist.
				if (GameController.GetInstance().GetAI())
				{
					opponentTransform = GameController.GetInstance().GetAI().transform;
				}
				else if (GameController.GetInstance().GetRemoteCar())
				{
					opponentTransform = GameController.GetInstance().GetRemoteCar().transform;
				}
			}
		}
		else if (opponentMarker.active)
		{
			opponentMarker.SetActiveRecursively(false);
		}
	
	}
	
	void UpdateMarker(ref GameObject marker, ref Transform car, float depth = 0.0f)
	{
		// Hide the locator if playing replay or game finished
		if (GameController.GetInstance().GameCurrentState == GameState.GameReplay ||
			GameController.GetInstance().GameCurrentState == GameState.GameEnding)
		{
			marker.SetActiveRecursively(false);
		}
		else
		{
			if (!marker.active)
			{
				marker.SetActiveRecursively(true);
			}
		}
		
		// The angle to world -z runs 0 to 180, and its sign comes from whether forward leans
		// toward +x, giving a full turn: facing +x gives 90 and facing -x gives -90.
		float angle = Vector3.Angle(car.forward, new Vector3(0f, 0f, -1f));
		
		if (Vector3.Dot(car.forward, new Vector3(1f, 0f, 0f)) > 0f)
		{
			marker.transform.localEulerAngles = new Vector3(0, 0, angle);
		}
		else
		{
			marker.transform.localEulerAngles = new Vector3(0, 0, -angle);
		}

		
		if (locatorNW && locatorSE)
		{
			// Offset from the first locator over the map extents gives a fraction; car x 250,
			// locator x 0 and width 1000 give 0.25 of the minimap width, subtracted from TopLeft.
			float xToZeroPoint = car.position.x - locatorNW.position.x;
			
			float zToZeroPoint = car.position.z - locatorNW.position.z;
			
			// Scale
			xToZeroPoint /= mapWidth;
			zToZeroPoint /= mapHeight;
			
			Vector3 pos = miniMap.TopLeft - new Vector3(xToZeroPoint * miniMap.width, zToZeroPoint * miniMap.height, depth);
			
			// Only x and y are scaled by the CONST ratios; z keeps the depth offset.
			marker.transform.position = new Vector3(pos.x * CONST.WIDTH_RATIO, pos.y * CONST.HEIGHT_RATIO, pos.z);
		}
	}
}
