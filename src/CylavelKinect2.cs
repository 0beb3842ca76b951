using UnityEngine;
using Windows.Kinect;

/// <summary>
/// Kinect 2.0 interface: opens the default sensor, reads its bodies every frame and chooses the
/// active body that drives the cursor and the runner.
/// </summary>
public class CylavelKinect2 : MonoBehaviour
{
    /// <summary>
    /// Whether Kinect input is used. While false, IsValid is false and there is no active body.
    /// </summary>
    public bool UseKinect = true;

    private static CylavelKinect2 m_Instance = null;

    /// <summary>
    /// The sensor, opened in Awake.
    /// </summary>
    private KinectSensor m_Sensor;

    /// <summary>
    /// Reader of the sensor's body frames.
    /// </summary>
    private BodyFrameReader m_Reader;

    /// <summary>
    /// Body slots of the sensor, refreshed in place; empty until the first frame arrives, so it
    /// never holds a null entry.
    /// </summary>
    private Body[] m_Bodies = new Body[0];

    /// <summary>
    /// Tracking id of the active body (0 for none).
    /// </summary>
    private ulong m_ActiveTrackingId;

    /// <summary>
    /// The active body, or null.
    /// </summary>
    private Body m_ActiveBody;

    /// <summary>
    /// Gets the globally accessable instance (the last one created).
    /// </summary>
    public static CylavelKinect2 Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Whether Kinect input is used and the sensor is open and available.
    /// </summary>
    public bool IsValid
    {
        get
        {
            return UseKinect && m_Sensor != null && m_Sensor.IsOpen && m_Sensor.IsAvailable;
        }
    }

    /// <summary>
    /// All body slots of the latest frame, tracked or not.
    /// </summary>
    public Body[] Bodies
    {
        get
        {
            return m_Bodies;
        }
    }

    /// <summary>
    /// The tracked body that the game follows; null when none is tracked or IsValid is false.
    /// </summary>
    public Body ActiveBody
    {
        get
        {
            return IsValid ? m_ActiveBody : null;
        }
    }

    void Awake()
    {
        m_Instance = this;

        m_Sensor = KinectSensor.GetDefault();
        m_Reader = m_Sensor.BodyFrameSource.OpenReader();
        m_Sensor.Open();
    }

    void Update()
    {
        if (m_Reader == null)
        {
            return;
        }

        BodyFrame frame = m_Reader.AcquireLatestFrame();
        if (frame == null)
        {
            return;
        }

        if (m_Bodies.Length != m_Sensor.BodyFrameSource.BodyCount)
        {
            m_Bodies = new Body[m_Sensor.BodyFrameSource.BodyCount];
        }
        frame.GetAndRefreshBodyData(m_Bodies);
        frame.Dispose();

        m_ActiveBody = FindActiveBody();
        m_ActiveTrackingId = m_ActiveBody == null ? 0 : m_ActiveBody.TrackingId;
    }

    void OnApplicationQuit()
    {
        if (m_Reader != null)
        {
            m_Reader.Dispose();
            m_Reader = null;
        }
        m_Sensor.Close();
    }

    /// <summary>
    /// Keeps the active body while its id stays tracked; otherwise takes the tracked body whose
    /// spine base is nearest the sensor.
    /// </summary>
    /// <returns>The active body, or null when no body is tracked.</returns>
    private Body FindActiveBody()
    {
        Body nearest = null;
        float nearestZ = float.MaxValue;
        foreach (Body body in m_Bodies)
        {
            if (!body.IsTracked)
            {
                continue;
            }

            if (body.TrackingId == m_ActiveTrackingId)
            {
                return body;
            }

            Joint spineBase = body.Joints[JointType.SpineBase];
            float z = spineBase.TrackingState != TrackingState.NotTracked ? spineBase.Position.Z : float.MaxValue;
            if (nearest == null || z < nearestZ)
            {
                nearest = body;
                nearestZ = z;
            }
        }
        return nearest;
    }
}

/// <summary>
/// Conversions from Kinect data to Unity types.
/// </summary>
public static class KinectExtensions
{
    /// <summary>
    /// Gets the camera space point as a vector, axes unchanged (metres).
    /// </summary>
    public static Vector3 ToVector3(this CameraSpacePoint point)
    {
        return new Vector3(point.X, point.Y, point.Z);
    }
}
