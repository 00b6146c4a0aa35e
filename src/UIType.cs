/// <summary>
/// The UI set the game runs with (CONST.GAME_UI): phone or tablet layout, normal or retina.
/// </summary>
public enum UIType
	{ UIIphone = 0, UIIphoneRetina, UIIpad, UIIpadRetina }
