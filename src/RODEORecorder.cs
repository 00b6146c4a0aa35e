/*
 * Defines the data carried by race recordings. snapShot holds one frame of car position, rotation,
 * speeds, steering, score and gear as plain fields, with helpers that convert to and from Unity
 * vectors and quaternions and to and from string-valued JSON tables. ReplayXML wraps a list of
 * snapshots for XML serialization, while Replay keeps a fixed-size array sized by Recorder.MAXSNAP
 * alongside a count field. bumperBreakEvent pairs a snapshot index with a bumper state.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;


/// <summary>
/// Serializes as a "ReplayXML" root, with snapshots as "snapShot" elements inside "snapShotXMLs".
/// </summary>
[XmlRoot("ReplayXML")]
public class ReplayXML
{
    [XmlArray("snapShotXMLs")]
    [XmlArrayItem("snapShot")]
    public List<snapShot> m_arSnapshots = new List<snapShot>();
}

[System.Serializable]
public class snapShot
{
    /// <summary>
    /// Position and rotation are kept as separate floats, so both serializers can write them
    /// without Unity types.
    /// </summary>
    public float px;
    public float py;
    public float pz;
    public float qx;
    public float qy;
    public float qz;
    public float qw;
    public float motorSpeed;
    public float carSpeed;
    public float slideSpeed;
    public float steer;
    public long score;
    public int gear;

    public Vector3 pos()
    {
        return new Vector3(px, py, pz);
    }
    public Quaternion rot()
    {
        // Components are copied as stored, with no normalisation.
        return new Quaternion(qx, qy, qz, qw);
    }
    public void pos(Vector3 v3pos)
    {
        px = v3pos.x;
        py = v3pos.y;
        pz = v3pos.z;
    }
    public void rot(Quaternion quat)
    {
        qx = quat.x;
        qy = quat.y;
        qz = quat.z;
        qw = quat.w;
    }

    /// <summary>
    /// Each snapshot reuses one table: every SerializedJSON call clears and refills it, so a
    /// reference returned earlier shows the new values.
    /// </summary>
    private Hashtable json = new Hashtable();
    public Hashtable SerializedJSON()
    {
        json.Clear();
        // Numbers are written with ToString and no explicit culture; DeserializedJSON reads them
        // back with TryParse, also with no explicit culture.
        json.Add("px", px.ToString());
        json.Add("py", py.ToString());
        json.Add("pz", pz.ToString());
        json.Add("qx", qx.ToString());
        json.Add("qy", qy.ToString());
        json.Add("qz", qz.ToString());
        json.Add("qw", qw.ToString());
        json.Add("motor_speed", motorSpeed.ToString());
        json.Add("car_speed", carSpeed.ToString());
        json.Add("slide_speed", slideSpeed.ToString());
        json.Add("steer", steer.ToString());
        json.Add("score", score.ToString());
        json.Add("gear", gear.ToString());

        // Online matches stamp frames with network time; otherwise Time.time in seconds is scaled
        // to milliseconds. Both are formatted to two decimals.
        if (CONST.MM_TYPE == eMMType.online)
            json.Add("timestamp", System.String.Format("{0:F2}", TimeManager.Instance.NetworkTime));
        else
            json.Add("timestamp", System.String.Format("{0:F2}", Time.time*1000));
        
        return json;
    }

    public Hashtable DeserializedJSON(string jsonString)
    {
        try
        {
            Hashtable jsonObject = MiniJsonExtensions.hashtableFromJson(jsonString);

            // A missing key gives null through "as string", and TryParse then sets the field to 0.
            float.TryParse(jsonObject["px"] as string, out px);
            float.TryParse(jsonObject["py"] as string, out py);
            float.TryParse(jsonObject["pz"] as string, out pz);
            float.TryParse(jsonObject["qx"] as string, out qx);
            float.TryParse(jsonObject["qy"] as string, out qy);
            float.TryParse(jsonObject["qz"] as string, out qz);
            float.TryParse(jsonObject["qw"] as string, out qw);
            float.TryParse(jsonObject["motor_speed"] as string, out motorSpeed);
            float.TryParse(jsonObject["car_speed"] as string, out carSpeed);
            float.TryParse(jsonObject["slide_speed"] as string, out slideSpeed);
            float.TryParse(jsonObject["steer"] as string, out steer);
            long.TryParse(jsonObject["score"] as string, out score);
            int.TryParse(jsonObject["gear"] as string, out gear);

            double timestamp = 0;
            double.TryParse(jsonObject["timestamp"] as string, out timestamp);

            return jsonObject;
        }
        catch (System.Exception e)
        {
            // Any exception while parsing or reading the table is logged, and null is returned.
            Debug.Log(e.Message);
            return null;
        }
    }
}

[System.Serializable]
public class Replay
{
    public int m_nbSnaps;
    /// <summary>
    /// The array is allocated at full Recorder.MAXSNAP length up front.
    /// </summary>
    public snapShot[] m_arSnapshots = new snapShot[Recorder.MAXSNAP];
  
    
}

public class bumperBreakEvent 
{
	public int snapIdx;
	public eBumperState bumperState;
}
