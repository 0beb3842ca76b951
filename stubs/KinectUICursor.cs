// Stands in for the Kinect UI cursor plug-in: the cursor base class AbstractKinectUICursor and the
// hand data it is given. The plug-in's own input module, which would hand a cursor its data, is not
// part of the project (the game drives Kinect UI with CylavelKinect2InputModule), so a cursor with
// no data does nothing.
using UnityEngine;
using UnityEngine.UI;

/// <summary>One hand as the cursor sees it.</summary>
public class KinectUIHandData
{
    public Vector3 HandScreenPosition;
    /// <summary>Whether the hand is over a wait-over button.</summary>
    public bool IsHovering;
    /// <summary>Progress of the wait-over click, 0..1.</summary>
    public float WaitOverAmount;

    public Vector3 GetHandScreenPosition()
    {
        return HandScreenPosition;
    }
}

[RequireComponent(typeof(Image))]
public abstract class AbstractKinectUICursor : MonoBehaviour
{
    protected Image _image;
    protected KinectUIHandData _data;

    public virtual void Start()
    {
        _image = GetComponent<Image>();
    }

    protected virtual void Update()
    {
        if (_data != null)
        {
            ProcessData();
        }
    }

    /// <summary>Shows _data; called each frame while there is data.</summary>
    public abstract void ProcessData();
}
