/// <summary>
/// Keys shared with the score and e-mail web service. The hash the game sends is the MD5 of the
/// device id followed by SERVER_HASH_KEY, so the service must hold the same key.
/// </summary>
public class KEYS
{
	public static string SERVER_HASH_KEY = "<SERVER_HASH_KEY>";
}
