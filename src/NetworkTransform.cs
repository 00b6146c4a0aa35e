/*
 * Pairs a network snapShot with a timestamp and exposes the snapshot's position and rotation.
 * Instances come only from the two factories: one wraps an existing snapshot, and the other fills
 * a new snapshot from a JSON string through its DeserializedJSON method.
 */
using UnityEngine;

public class NetworkTransform
{
    double      m_timeStamp;
    snapShot    m_snapShot;

    /// <summary>
    /// Private, so every instance gets both fields set by a factory.
    /// </summary>
    private NetworkTransform()
    {

    }

    public snapShot SnapShot
    {
        get
        {
            return (m_snapShot);
        }

        set
        {
            m_snapShot = value;
        }
    }

    public double TimeStamp
    {
        get
        {
            return (m_timeStamp);
        }

        set
        {
            m_timeStamp = value;
        }
    }

    public Vector3 Position
    {
        get
        {
            return m_snapShot.pos();  
        }
    }

    public Quaternion Rotation 
    {
        get
        {
            return m_snapShot.rot();
        }
    }

    public static NetworkTransform FromSnapShot(snapShot snap, double timeStamp)
    {
        NetworkTransform nt = new NetworkTransform();
        nt.SnapShot = snap;
        nt.TimeStamp = timeStamp;
        return nt;
    }

    public static NetworkTransform FromJSONString(string json, double timeStamp)
    {
        NetworkTransform nt = new NetworkTransform();

        snapShot snap = new snapShot();
        snap.DeserializedJSON(json);

        nt.SnapShot = snap;
        nt.TimeStamp = timeStamp;
        return nt;
    }
}
