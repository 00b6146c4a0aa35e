/// <summary>
/// One controller input as RRInput hands it to its handlers, by ref: the first handler that takes
/// it sets isDirty, and the later ones leave it alone.
/// </summary>
public struct eInputEvent
{
	public bool isDirty;
	public RRControllerBase.eControllerType controllerType;
}
