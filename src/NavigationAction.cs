/// <summary>
/// What a controller-navigable button does when the navigation reaches it or leaves it.
/// </summary>
public enum NavigationAction
	{ None = 0, HighLightItem }
