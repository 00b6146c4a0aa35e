/*
 * Static helpers used across the game: lookup of a child by name, projection onto a segment,
 * conversion between an orthographic UI camera's world units and screen pixels, clock-style time
 * strings, unit conversion, name and email checks, a stored device identifier, and a license state
 * kept in PlayerPrefsExt. The screen helpers fall back to HUDController's UICamera when no camera
 * is passed. The license helpers share the same PlayerPrefsExt keys: UpdateCache writes an expiry,
 * MarkGreen and MarkLocked write the state, and IsCacheExpire reads both.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using RRPlugin;

public class GameUtil
{	
	private static String KEY_VALID_TIME		= "KEY_VALID_TIME";
	private static String KEY_RESPONSE			= "KEY_CACHE_RESPONSE";
	private static String KEY_LICENSE_COUNTER	= "KEY_LICENSE_COUNTER";

	private static int VALID_DAYS 				= 10;
	private static int LICENSE_COUNTER 			= 10;
	
	/// <summary>
	/// In-memory copies filled by SaveLicenseInfo and written back by RestoreLicenseInfo, so Save
	/// must run first in the same session.
	/// </summary>
	private static string timeString			= string.Empty;
	private static string licenseInfo			= string.Empty;
    /// <summary>
    /// Walks the Transforms of the parent and its descendants, the parent itself included, and
    /// returns the first object whose name matches exactly, or null when none does.
    /// </summary>
    public static GameObject FindChildByName(GameObject parentGO, string childName)
    {
        GameObject returnGO = null;

        foreach (Transform trans in parentGO.GetComponentsInChildren(typeof(Transform)))
        {
            if (trans.gameObject.name == childName)
            {
                returnGO = trans.gameObject;
                break;
            }
        }
        return returnGO;
    }
	
	/// <summary>
	/// Projects vPoint onto segment AB; t is the signed distance from A along AB and tNorm its
	/// fraction of the length, both unclamped, while the returned point is clamped to the segment.
	/// Example: A (0,0,0), B (10,0,0), point (4,3,0) gives t 4, tNorm 0.4 and (4,0,0); point
	/// (-2,1,0) gives t -2 and returns A.
	/// </summary>
	public static Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint, ref float t, ref float tNorm)
	{
	     var vVector1 = vPoint - vA;
	     var vVector2 = (vB - vA).normalized;
		 
		 float d = Vector3.Distance(vA, vB);
		 
		 // A and B are basically at same point
		 if (d < 0.0001f)
		 {
			// For a near-zero segment both outputs are zero and the origin is returned, not A.
			t = 0f;
			tNorm = 0f;
			return Vector3.zero;
		 }
		 
	     t = Vector3.Dot(vVector2, vVector1);
		 tNorm = t / d;		
		 if (t <= 0f)return vA;
	     if (t >= d)return vB;
	 
	     var vVector3 = vVector2 * t;
	 
	     var vClosestPoint = vA + vVector3;
			 
	     return vClosestPoint;
	}
	
	//--------------------------------------------------------------------------------
	// find convenient position, screen space [0.0, 1.0]
	//
	// Basically, given an existing UICamera, a point in its own coordinate system
	// will be mapped from [-orthographicSize * aspect, orthographicSize * aspect] x 
	// [-orthographicSize, orthographicSize], to [0, Screen.width] x [0, Screen.height].
	//
	// The formula to transform a coordinate from [a, b] to [c, d], is:
	//
	//	f(x) = (c + (x-a)*(d-c)/(b-a))
	//
	// Combining these two, the result is as shown in the function.
	//
	// camera 	- uses this support camera, or will find in scene
	//--------------------------------------------------------------------------------
	public static Vector3 GetNormScreenPosition(	Vector3 v3Position, 
													Camera camera = null)
	{
		// The result is a 0..1 fraction on x and y, not pixels, and z passes through. Example:
		// orthographicSize 5 and aspect 1.5 give a half-width of 7.5, so x 0 maps to 0.5 and x 7.5
		// to 1.0.
		Camera supportCamera = camera;
		
		if (camera == null)
		{
			supportCamera = HUDController.GetInstance().UICamera;
		}
		
		v3Position.x = (v3Position.x + supportCamera.orthographicSize * supportCamera.aspect) / (supportCamera.orthographicSize * supportCamera.aspect * 2f);
		
		v3Position.y = (v3Position.y + supportCamera.orthographicSize) / (supportCamera.orthographicSize *2f);
		
		return v3Position;
	}
	
	//--------------------------------------------------------------------------------
	// Create a rect around uiShape 
	// 
	// v3CenterPosition	- center position of this object
	// width			- actual pixel inset width(without scale)
	// height			- actual pixel inset height(without scale)	
	//--------------------------------------------------------------------------------
	public static Rect CreateRectAroundUIShape(	Vector3 v3CenterPosition, 
												float width, 
												float height, 
												float scaleX = 1f, 
												float scaleY = 1f,
												Camera camera = null)
	{
        //Get supporting camera
        Camera supportCamera = camera;

        if (camera == null)
        {
            supportCamera = HUDController.GetInstance().UICamera;
        }

		// World size becomes pixels, scale included, and the rect is centred on the point's pixel
		// position. Example: Screen.height 640 and orthographicSize 5 give 64 pixels per unit, so
		// width 2 becomes 128 pixels.
		width *= GetScreenToWorldRatio(supportCamera) * scaleX;
		height *= GetScreenToWorldRatio(supportCamera) * scaleY;
		
		return new Rect	(	GetNormScreenPosition(v3CenterPosition, supportCamera).x*Screen.width-width/2, 
							GetNormScreenPosition(v3CenterPosition, supportCamera).y*Screen.height-height/2, 
							width, 
							height	);
	}
	
	public static Rect CreateRectAroundUIFlippedShape(	Vector3 v3PositionBottomLeft, 
														float width, 
														float height, 
														float scaleX = 1f, 
														float scaleY = 1f,
														Camera camera = null)
	{
        //Get supporting camera
        Camera supportCamera = camera;

        if (camera == null)
        {
            supportCamera = HUDController.GetInstance().UICamera;
        }

		// Width and height swap places in the rect and scale is applied after the swap; extra size
		// from scaleX shifts x left by half of it and extra size from scaleY shifts y up by half.
		// Example: 64 pixels per unit, height 1, scaleX 2 gives a rect width of 128 and x moved
		// left by 32.
		width *= GetScreenToWorldRatio(supportCamera);
		height *= GetScreenToWorldRatio(supportCamera);
		
		return new Rect	(
			GetNormScreenPosition(v3PositionBottomLeft, supportCamera).x*Screen.width-(height*scaleX-height)/2,
			GetNormScreenPosition(v3PositionBottomLeft, supportCamera).y*Screen.height+(width*scaleY-width)/2,
			height*scaleX, 
			width*scaleY
			);
	}
	
	//--------------------------------------------------------------------------------
	// ratio from screen space to world space
	//--------------------------------------------------------------------------------
	public static float GetScreenToWorldRatio(Camera camera)
	{
		// Pixels per world unit, since the visible height spans twice orthographicSize: 640 pixels
		// over size 5 gives 64.
		return Screen.height / camera.orthographicSize / 2.0f;
	}
	
	//--------------------------------------------------------------------------------
	// ratio from world space to screen space
	//--------------------------------------------------------------------------------
	public static float GetWorldToScreenRatio()
	{
		// The reciprocal for the HUD camera, world units per pixel: 5 / 640 * 2 = 0.015625.
		return HUDController.GetInstance().UICamera.orthographicSize / Screen.height * 2.0f;
	}
	
    //--------------------------------------------------------------------------------
    //clamp angle
    //--------------------------------------------------------------------------------
    public static float ClampAngle(float angle, float min, float max)
	{
		// Wraps by a single 360-degree step before clamping, so -370 becomes -10 and is then
		// clamped to min..max.
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		
		return Mathf.Clamp(angle, min, max);
	}
	
	public static string getFormattedTime(float currentTime, bool includeMilli = false)
    {
        // The int cast binds before the division, so minutes and seconds come from whole seconds,
        // and milSecond is the hundredths. Example: 75.25 gives 01:15, or 01:15:25 with
        // includeMilli.
        int minute = (int)currentTime / 60;
        int second = (int)currentTime % 60;
        float milSecond = currentTime * 100;
        milSecond = (int)milSecond % 100;

        string sec = second.ToString();
        if (sec.Length < 2)
        {
            sec = "0" + sec;
        }
        string min = minute.ToString();
        if (min.Length < 2)
        {
            min = "0" + min;
        }

        string mSec = milSecond.ToString();
        if (mSec.Length < 2)
        {
            mSec = "0" + mSec;
        }

        // This local hides the static timeString field, so the license snapshot is not touched.
        string timeString = min + ":" + sec;

        if (includeMilli)
        {
            timeString += ":" + mSec;
        }
        return timeString;
    }

    public static string GetFormatedTimeForAchievement(int currentTime)
    {
        // Minutes are not zero-padded: 65 gives 1:05 and 605 gives 10:05.
        int minute = currentTime / 60;
        int second = currentTime % 60;

        string sec = second.ToString();
        if (sec.Length < 2)
        {
            sec = "0" + sec;
        }
        string min = minute.ToString();
        string timeString = min + ":" + sec;
        return timeString;
    }

    public static string GetFormatedTimeForLB(int currentTime)
    {
        // Takes seconds, then minutes, then hours off by repeated division by 60. Example: 3725
        // gives 01:02:05.
        int second = currentTime % 60;
        currentTime = (int)Mathf.Floor(currentTime / 60);
        int minute = currentTime % 60;
        currentTime = (int)Mathf.Floor(currentTime / 60);
        int hour = currentTime % 60;
        currentTime = (int)Mathf.Floor(currentTime / 60);

        string hr = hour.ToString();
        if (hr.Length < 2)
        {
            hr = "0" + hr;
        }
        string min = minute.ToString();
        if (min.Length < 2)
        {
            min = "0" + min;
        }
        string sec = second.ToString();
        if (sec.Length < 2)
        {
            sec = "0" + sec;
        }
        string timeString = hr + ":" + min + ":" + sec;
        return timeString;
    }
	
	public static void AdjustGUITexture(Object[] gui)
    {	
        int width = Screen.width;
        int height = Screen.height;

        float xRatio = width / CONST.BASE_WIDTH;
        float yRatio = height / CONST.BASE_HEIGHT;
		
        // The foreach casts each element to GUITexture, so the array must hold only those; the
        // uiChecked tag marks a texture as scaled, so repeat calls never scale it twice.
        foreach (GUITexture tex in gui)
        {
            if (tex.gameObject.tag != "uiChecked")
            {
				tex.gameObject.tag = "uiChecked";
				tex.pixelInset = new Rect(tex.pixelInset.x * xRatio, tex.pixelInset.y * yRatio + CONST.UI_Y_OFFSET, tex.pixelInset.width * xRatio, tex.pixelInset.height * yRatio);
            }
        }
    }

    public static void AdjustGUIText(Object[] gui)
    {
        Debug.Log("TEST");
        if (CONST.IS_IPAD)
        {
            foreach (GUIText txt in gui)
            {
                if (txt.gameObject.tag != "uiChecked")
                {
                    txt.gameObject.tag = "uiChecked";
                    string name = txt.font.name;
                    if (name.IndexOf("DIGI") > -1)
                        continue;
                }
            }
        }
    }

    public static void ShowTextureLog()
    {
        System.Collections.ArrayList textures = new System.Collections.ArrayList();
        // Logs each distinct main texture once, keyed by name and size, such as name_256x128.
        Object[] renderers = GameObject.FindObjectsOfType(typeof(Renderer));
        foreach (Renderer renderer in renderers)
        {
            if (renderer.sharedMaterial.mainTexture)
            {
                string name = renderer.sharedMaterial.mainTexture.name + "_" + renderer.sharedMaterial.mainTexture.width + "x" + renderer.sharedMaterial.mainTexture.height;
                if (!textures.Contains(name))
                {
                    textures.Add(name);
                    Debug.Log(name);
                }
            }
        }
    }
	
    public static int FtToMeter(int ft)
    {
        // Rounds to whole meters: 100 ft is 30.48, so 30; likewise 10 miles gives 16 km below.
        return Mathf.RoundToInt(ft * 0.3048f);
    }

    public static int MileToKm(int miles)
    {
        return Mathf.RoundToInt(miles * 1.609344f);
    }
	
	// return validated name
    public static string ValidateName(string name)
    {
        string sValidated = String.Empty;
        // Splitting on runs of non-word characters and joining the pieces drops spaces and
        // punctuation but keeps letters, digits and underscores: "ab c-d!" becomes "abcd".
        string[] sSplitName = Regex.Split(name, @"\W+");
        foreach (var temp in sSplitName)
        {
            if (temp.Length > 0)
            {
                sValidated += temp;
            }
        }

        name = sValidated;
        return name;
    }
	
	// check if email address follows email format	
    /// <summary>
    /// Checks if email address follows email format
    /// </summary>
    static bool invalidAddress;
    public static bool IsValidEmail(string strIn)
    {
        // DomainMapper sets this static flag during the Replace below, so it is cleared first; the
        // domain after @ is turned into its ASCII form before the pattern check.
        invalidAddress = false;
        if (String.IsNullOrEmpty(strIn))
            return false;

        // Use IdnMapping class to convert Unicode domain names.
        strIn = Regex.Replace(strIn, @"(@)(.+)$", DomainMapper);

        if (invalidAddress)
            return false;

        // Return true if strIn is in valid e-mail format.
        return Regex.IsMatch(strIn,
               @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
               @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$",
               RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Maps the domain name
    /// </summary>
    /// <param name="match"></param>
    /// <returns></returns>
    private static string DomainMapper(Match match)
    {
        // IdnMapping class with default property values.
        IdnMapping idn = new IdnMapping();

        // Group 1 is the @ sign and group 2 the domain; a domain IdnMapping rejects stays
        // unchanged and raises the flag instead of throwing.
        string domainName = match.Groups[2].Value;
        try
        {
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException)
        {
            invalidAddress = true;
        }
        return match.Groups[1].Value + domainName;
    }
	
	// check if the string contains only standard alphabet 
    public static bool ContainsOnlyASCIICharacter(string input)
    {
        // Returns false when any character lies above \x80; an empty string returns true.
        return Regex.IsMatch(input, @"[^\x00-\x80]+")?false:true;
    }
	
	// get UDID
    public static string GetSavedUDID()
    {
		string uuid = string.Empty;
		// DEFAULT_UUID means nothing is stored yet; the device identifier is then saved and read
		// back, and if the read still gives the sentinel an error is logged and the sentinel
		// returned.
		uuid = PlayerPrefs.GetString(UUID_KEY, DEFAULT_UUID);
		if (uuid == DEFAULT_UUID)
		{
			PlayerPrefs.SetString(UUID_KEY, RRSystemInfo.deviceUniqueIdentifier);
			uuid = PlayerPrefs.GetString(UUID_KEY, DEFAULT_UUID);
		
			if (uuid == DEFAULT_UUID)
			{
				Debug.LogError("FATAL ERROR - CANNOT FETCH UUID");	
			}
			else {}
		}
        return uuid;
    }

    public static string GetUUID()
    {
		// Reads the identifier directly, bypassing the copy GetSavedUDID keeps.
		return RRSystemInfo.deviceUniqueIdentifier;
    }

    public static bool IsCounterInvalid()
    {
		// An unset counter reads 0; values up to LICENSE_COUNTER (10) pass, and 11, reached after
		// eleven UpdateLicenseCounter calls, reports invalid.
		int counter = PlayerPrefsExt.GetInt(KEY_LICENSE_COUNTER, 0);
		if (counter > LICENSE_COUNTER)
		{
			return true;
		}
		return false;
	}
	
	public static void UpdateLicenseCounter()
	{
		int counter = PlayerPrefsExt.GetInt(KEY_LICENSE_COUNTER, 0);
		counter++;
		PlayerPrefsExt.SetInt(KEY_LICENSE_COUNTER, counter);
	}
	
	/// <summary>
	/// Check whether the cache is expired
	/// </summary>
	/// <returns></returns>
	public static bool IsCacheExpire()
	{
		// With checks disabled the cache never expires; otherwise any state but green counts as
		// expired, and green expires once now passes the time UpdateCache stored.
		if (!CONST.ENABLE_LVL_CHECK)
			return false;
		
		if (	GameUtil.CacheLicense() != eLicenseState.LICENSE_STATE_GREEN 		)
		{
			return true;
		}
		
		string timeString = PlayerPrefsExt.GetString(KEY_VALID_TIME, string.Empty);
		// The stored text is the ToBinary value UpdateCache wrote, so FromBinary restores that
		// moment.
		long timeBinary = long.Parse(timeString);
		DateTime cachedTime = DateTime.FromBinary(timeBinary);
		if (DateTime.Now.CompareTo(cachedTime) > 0)
		{
			return true;
		}
		return false;
		
	}
	
	public static bool IsLocked()
	{
		return false;
	}
	
	
	public static void SaveLicenseInfo()
	{
		timeString = PlayerPrefsExt.GetString(KEY_VALID_TIME, string.Empty);
		licenseInfo = PlayerPrefsExt.GetString(KEY_RESPONSE, eLicenseState.LICENSE_STATE_YELLOW.ToString());

	}
	
	public static void RestoreLicenseInfo()
	{
		PlayerPrefsExt.SetString(KEY_VALID_TIME, timeString);
		PlayerPrefsExt.SetString(KEY_RESPONSE, licenseInfo);
		
	}
	
	public static eLicenseState CacheLicense() 
	{
		// Any text other than the green or red names, an unset key included, yields yellow.
		String val = PlayerPrefsExt.GetString(KEY_RESPONSE, eLicenseState.LICENSE_STATE_YELLOW.ToString());
		if (val == eLicenseState.LICENSE_STATE_GREEN.ToString())
		{
			return eLicenseState.LICENSE_STATE_GREEN;
		} else if (val == eLicenseState.LICENSE_STATE_RED.ToString())
		{
			return eLicenseState.LICENSE_STATE_RED;
		}
		return eLicenseState.LICENSE_STATE_YELLOW;
		
	}
	
	public static void UpdateCache()
	{
		
		// Expiry is now plus VALID_DAYS (10 days), stored as the ToBinary value in text.
		DateTime modifiedTime = DateTime.Now.AddDays(VALID_DAYS);
		long timeBinary = modifiedTime.ToBinary();
		PlayerPrefsExt.SetString(KEY_VALID_TIME, timeBinary.ToString());
	}
	
	public static void MarkGreen()
	{
         PlayerPrefsExt.SetString(KEY_RESPONSE, eLicenseState.LICENSE_STATE_GREEN.ToString());
	}

	private const string DEFAULT_UUID				= "1234567890_DefaultUUID";
    private const string DEFAULT_OSVERSION 			= "";
    private const string OSVERSION_KEY 				= "iAD_VERSION_MAJOR_MINOR";
    private const string UUID_KEY 					= "iAD_ID_MAJOR_MINOR";
	
	public static void MarkLocked()
	{
        PlayerPrefsExt.SetString(KEY_RESPONSE, eLicenseState.LICENSE_STATE_RED.ToString());
	}
}
