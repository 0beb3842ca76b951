/*
 * Holds a single scene-wide instance whose properties report blob, hand and face tracking
 * readings. As the code stands every flag reads false, every position, field-of-view and angle
 * vector reads zero, and the user id and mouth value read 0. Assignments to the paused,
 * user-search and register flags are discarded, and Init, Uninit and ClearCurrentUserId do
 * nothing. Callers reach it through Instance, which stays null until a component of this type has
 * run Awake.
 */
using UnityEngine;

public class CylavelRealSense : MonoBehaviour
{

    private static CylavelRealSense m_Instance = null;
    public static CylavelRealSense Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        // Each Awake overwrites the instance without any duplicate check, so with several of these
        // components the last one to awake is the one Instance returns.
        m_Instance = this;
    }

    public void Init()
    {
    }

    public void Uninit()
    {
    }

    /// <summary>
    /// Always false, so every other reading on this component carries no tracking data.
    /// </summary>
    public bool IsValid
    {
        get
        {
            return false;
        }
    }

    public Vector2 FovColor
    {
        get
        {
            return Vector2.zero;
        }
    }
    public Vector2 FovDepth
    {
        get
        {
            return Vector2.zero;
        }
    }

    public bool BlobPaused
    {
        get
        {
            return false;
        }
        // The value is ignored, so BlobPaused still reads false right after being set to true;
        // HandPaused, FacePaused, EnableUserSearch and RegisterUser behave the same way.
        set
        {
        }
    }

    public bool BlobDetected
    {
        get
        {
            return false;
        }
    }

    public bool BlobPosValid
    {
        get
        {
            return false;
        }
    }

    public Vector3 BlobPosCenter
    {
        get
        {
            return Vector3.zero;
        }
    }

    public Vector3 BlobPosClosest
    {
        get
        {
            return Vector3.zero;
        }
    }

    public bool HandPaused
    {
        get
        {
            return false;
        }
        set
        {
        }
    }

    public bool HandDetected
    {
        get
        {
            return false;
        }
    }

    public Vector3 HandScreenPosition
    {
        get
        {
            return Vector3.zero;
        }
    }

    public Vector3 HandWorldPosition
    {
        get
        {
            return Vector3.zero;
        }
    }

    public bool FacePaused
    {
        get
        {
            return false;
        }
        set
        {
        }
    }
    public bool EnableUserSearch
    {
        get
        {
            return false;
        }
        set
        {
            
        }
    }
    public bool RegisterUser
    {
        get
        {
            return false;
        }
        set
        {
        }
    }
    public void ClearCurrentUserId()
    {
    }

    /// <summary>
    /// Reads 0 whether or not ClearCurrentUserId has been called, since no id is stored anywhere.
    /// </summary>
    public int CurrentUserId
    {
        get
        {
            return 0;
        }
    }

    public bool FaceDetected
    {
        get
        {
            return false;
        }
    }

    public bool HeadPosValid
    {
        get
        {
            return false;
        }
    }

    public Vector3 HeadWorldPosition
    {
        get
        {
            return Vector3.zero;
        }
    }

    public bool FaceAnglesValid
    {
        get
        {
            return false;
        }
    }

    public Vector3 FaceEulerAngles
    {
        get
        {
            return Vector3.zero;
        }
    }

    public int MouthOpen
    {
        get
        {
            return 0;
        }
    }

    public bool GestureFist
    {
        get
        {
            return false;
        }
    }
}
