using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RRPlugin;

public class Utils
{
    // Returns the time length of a specific frame number, if we split it up into total frames
    // Param: frameNum(e.g. index of frame), totalFrame(Total number of frames), timeLength(The time length of each frame)
    public static float TimeLengthFromFrame(int frameNum, int totalFrame, float timeLength)
    {
        // Example: frame 3 of 10 over 2 s gives 0.6 s. The division is done in float, so a
        // totalFrame of 0 gives infinity or NaN instead of throwing.
        return (frameNum * timeLength) / totalFrame;
    }

    // Returns the string representation of time, mm:ss or mm:ss:cc (hundredths)
    public static string getFormattedTime(float currentTime, bool includeMilli = false)
    {
        // The seconds are truncated before dividing. Example: 65.25 gives "01:05", or "01:05:25"
        // with hundredths. Minutes past 99 print with more digits.
        var min = (int)currentTime / 60;                            // calculate the minutes
        var sec = (int)currentTime % 60;                            // calculate the seconds
        if (includeMilli)
        {
            var milliSec = ((int)((currentTime * 100) % 100));      // calculate the hundredths
            String str = String.Format("{0:00}:{1:00}:{2:00}", min, sec, milliSec);
            return str;
        }

        return String.Format("{0:00}:{1:00}", min, sec);
    }

    public static Texture LoadTexture(string path)
    {
        Debug.Log("Loading texture/Image path: " + path);
        return (Texture)Resources.Load(path, typeof(Texture));
    }

    public static bool IsValidPlayerName(string name)
    {
        // Rejects names equal, ignoring case, to these default words; name must not be null.
        string[] invalidPlayerNames = { "PLAYER", "JOUEUR", "SPIELER", "JUGADOR", "GIOCATORE", "JOGADOR" };

        foreach (string playerName in invalidPlayerNames)
        {
            if (playerName.Equals(name.ToUpper()))
            {
                return false;
            }
        }
        return true;
    }
    
    public static bool ContainsOnlyASCIICharacter(string input)
    {
        // True when no character lies outside U+0000 to U+0080. An empty string passes.
        return !Regex.IsMatch(input, @"[^\u0000-\u0080]+");
    }


    public static string ValidateName(string name)
    {
        var strBuilder = string.Empty;

        // Removes spaces and every non-word character. Letters, digits and underscores stay, so
        // "Ann-Marie Lee!" becomes "AnnMarieLee".
        name = name.Replace(" ", String.Empty);
        var strings = Regex.Split(name, @"\W+");
        foreach (string s in strings)
        {
            if (s.Length > 0)
            {
                strBuilder += s;       
            }
        }
        // Caps the name at 14 characters. A name with no word characters becomes empty.
        name = strBuilder.Substring(0, Mathf.Min(14, strBuilder.Length));
        
        return name;
    }

    public static string GetUUID()
    {
    	return RRSystemInfo.deviceUniqueIdentifier;
    }

    // Returns the closest point on the PQ line from a passed in TestPoint location (perpendicular)
    public static Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint, ref float tNorm)
    {
        // Create our connecting vector
        Vector3 vVector1 = vB - vA;

        // Calc the length squared of the connecting vector
        float SQR = vVector1.sqrMagnitude;

        // Create the test vector
        Vector3 vVector2 = vPoint - vA;

        // V1 = V2 projected onto V1 = V1 dot V2
        float tProj = Vector3.Dot(vVector1, vVector2);

        // Calc the distance ratio
        tNorm = tProj / SQR;

        // Check to see if it is on the segment
        if (tNorm <= 0.0f)
        {
            // tNorm is written even when the result is clamped, so a value of 0 or less, or 1 or
            // more, tells the caller the point lies off the segment. Example: A(0,0,0), B(10,0,0)
            // and P(4,3,0) give tNorm 0.4 and (4,0,0). If vA equals vB, tNorm is NaN and neither
            // test passes.
            return vA; // Projection falls before the segment
        }
        else if (tNorm >= 1.0f)
        {
            return vB; // Projection falls beyond the segment
        }

        // Calc the closest point on the line
        return (vA + tNorm*(vB - vA));
    }

    // Returns null if no child found.
    public static GameObject FindChildByName(GameObject parentGO, string childName, bool includeInactive = false)
    {
        GameObject theChild = null;
        // The search includes parentGO's own transform, and the first name match wins.
        foreach (Transform t in parentGO.GetComponentsInChildren(typeof(Transform), includeInactive))
        {
            if (t.gameObject.name == childName)
            {
                theChild = t.gameObject;
                break;
            }
        }

        return theChild;
    }

    public static void TrySetChildActive(GameObject parentGO, string childName, bool isActive, bool includeInactive = false)
    {
        // A missing child is ignored without logging, unlike the TrySet methods below.
        GameObject theChild = Utils.FindChildByName(parentGO, childName, includeInactive);
        if (theChild != null)
        {
            theChild.SetActive(isActive);
        }
    }

    // Finds the child and sets the text of every SpriteText below it.
    // Given a path in the aChildPath to allow deep children to be set
    //   eg: TrySetAllChildText(transform, "parent/deeper/target/theDeepestTarget", textToSet)
    public static void TrySetAllChildText(Transform aParent, string aChildPath, string aText)
    {
        // The path is slash-separated and relative to aParent.
        Transform childTransform = aParent.FindChild(aChildPath);
        if (childTransform != null)
        {
            SetAllChildText(childTransform, aText);
        }
        else
        {
            Debug.LogError(string.Format("Cannot find child {0} for parent {1}.", aChildPath, aParent.name), aParent);
        }
    }

    /// <summary>
    /// Walks the whole subtree under aParent but does not set aParent's own SpriteText.
    /// </summary>
    private static void SetAllChildText(Transform aParent, string aText)
    {
        foreach (Transform child in aParent)
        {
            SpriteText childST = child.GetComponent<SpriteText>();
            if (childST != null) childST.Text = aText;
            SetAllChildText(child, aText);
        }
    }

    // Finds the SpriteText component from the child and sets it.
    // Given a path in the aChildPath to allow deep children to be set
    //   eg: TrySetChildText(transform, "parent/deeper/target/theDeepestTarget", textToSet)
    public static void TrySetChildText(Transform aParent, string aChildPath, string aText)
    {
        Transform childTransform = aParent.FindChild(aChildPath);
        if (childTransform != null)
        {
            SpriteText childST = childTransform.GetComponent<SpriteText>();
            if (childST != null)
            {
                childST.Text = aText;
            }
            else
            {
                Debug.LogError(string.Format("Cannot find SpriteText component in child {0}.", childTransform), childTransform);
            }
        }
        else
        {
            Debug.LogError(string.Format("Cannot find child {0} for parent {1}.", aChildPath, aParent.name), aParent);
        }
    }

    // Finds the UIButton component from the child and sets it.
    // Given a path in the aChildPath to allow deep children to be set
    //   eg: TrySetButtonCallback(transform, "parent/deeper/target/theDeepestTarget", 
    //                            scriptWithMethodToInvoke.Instance, "scriptWithMethodToInvoke.MethodName")
    public static void TrySetButtonCallback(Transform aParent, string aChildPath, MonoBehaviour aScriptWithMethodToInvoke, string aMethodToInvoke)
    {
        Transform childTransform = aParent.FindChild(aChildPath);
        if (childTransform != null)
        {
            UIButton childUIButton = childTransform.GetComponent<UIButton>();
            if (childUIButton != null)
            {
                childUIButton.scriptWithMethodToInvoke = aScriptWithMethodToInvoke;
                childUIButton.methodToInvoke = aMethodToInvoke;
            }
            else
            {
                Debug.LogError(string.Format("Cannot find UIButton component in child {0}.", childTransform), childTransform);
            }
        }
        else
        {
            Debug.LogError(string.Format("Cannot find child {0} for parent {1}.", aChildPath, aParent.name), aParent);
        }
    }

    // Finds the UIButton component from the child and sets its touch scale factor.
    // Given a path in the aChildPath to allow deep children to be set
    //   eg: TrySetButtonTouchScale(transform, "parent/deeper/target/theDeepestTarget", touchScaleFactor)
    public static void TrySetButtonTouchScale(Transform aParent, string aChildPath, Vector3 aTouchScaleFactor)
    {
        Transform childTransform = aParent.FindChild(aChildPath);
        if (childTransform != null)
        {
            UIButton childUIButton = childTransform.GetComponent<UIButton>();
            if (childUIButton != null)
            {
                childUIButton.touchScaleFactor = aTouchScaleFactor;
            }
            else
            {
                Debug.LogError(string.Format("Cannot find UIButton component in child {0}.", childTransform), childTransform);
            }
        }
        else
        {
            Debug.LogError(string.Format("Cannot find child {0} for parent {1}.", aChildPath, aParent.name), aParent);
        }
    }

    public static void LogEvent(string aEventName)
    {
        // Does nothing when there is no plugin instance, no analytics, or the analytics are not
        // implemented.
        if (RRPlugins.GetInstance() != null && RRPlugins.GetInstance().Analytics != null)
        {
            if (RRPlugins.GetInstance().Analytics.IsImplemented())
            {
                RRPlugins.GetInstance().Analytics.LogEvent(aEventName);
            }
        }
    }

    public static void LogEventWithParameter(string aEventName, string aParameterName, string aParameterValue)
    {
        if (RRPlugins.GetInstance() != null && RRPlugins.GetInstance().Analytics != null)
        {
            if (RRPlugins.GetInstance().Analytics.IsImplemented())
            {
                // The event carries exactly one parameter.
                Dictionary<string, string> parameterMap = new Dictionary<string, string>();
                parameterMap.Add(aParameterName, aParameterValue);

                RRPlugins.GetInstance().Analytics.LogEventWithParameters(aEventName, parameterMap);
            }
        }
    }
}
