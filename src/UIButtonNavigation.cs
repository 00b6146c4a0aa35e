using UnityEngine;

/// <summary>
/// One entry of a screen's button navigation (UIBase.AddNavButton): the control, the controls
/// reached from it in each direction (the first usable one is taken), and the method of the screen
/// that selecting it calls by name.
/// </summary>
public class UIButtonNavigation
{
	public GameObject owner;
	public string callBack;

	public GameObject[] left;
	public GameObject[] right;
	public GameObject[] up;
	public GameObject[] down;

	public UIButtonNavigation( GameObject owner, GameObject[] left, GameObject[] right, GameObject[] up, GameObject[] down,
		string callBack )
	{
		this.owner = owner;
		this.left = left;
		this.right = right;
		this.up = up;
		this.down = down;
		this.callBack = callBack;
	}
}
