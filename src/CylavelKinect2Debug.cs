using UnityEngine;
using System.Collections.Generic;
using Windows.Kinect;

/// <summary>
/// Renders Kinect 2.0 skeletons in Unity.
/// </summary>
public class CylavelKinect2Debug : MonoBehaviour
{
    /// <summary>
    /// Material for rendering the skeleton bones.
    /// </summary>
    public Material BoneMaterial;

    /// <summary>
    /// Whether the skeleton is displayed.
    /// </summary>
    public bool ShowSkeleton;

    /// <summary>
    /// Scale of the skeleton.
    /// </summary>
    public float SkeletonSize = 10f;

    /// <summary>
    /// Width of the skeleton bones.
    /// </summary>
    public float SkeletonBoneWidth = 0.2f;

    /// <summary>
    /// Stores the created GameObjects for each tracked body.
    /// </summary>
    private Dictionary<ulong, GameObject> m_Bodies = new Dictionary<ulong, GameObject>();

    /// <summary>
    /// Map from a body joint to it's parent body joint.
    /// </summary>
    private Dictionary<JointType, JointType> _BoneMap = new Dictionary<JointType, JointType>()
    {
        { JointType.FootLeft, JointType.AnkleLeft },
        { JointType.AnkleLeft, JointType.KneeLeft },
        { JointType.KneeLeft, JointType.HipLeft },
        { JointType.HipLeft, JointType.SpineBase },

        { JointType.FootRight, JointType.AnkleRight },
        { JointType.AnkleRight, JointType.KneeRight },
        { JointType.KneeRight, JointType.HipRight },
        { JointType.HipRight, JointType.SpineBase },

        { JointType.HandTipLeft, JointType.HandLeft },
        { JointType.ThumbLeft, JointType.HandLeft },
        { JointType.HandLeft, JointType.WristLeft },
        { JointType.WristLeft, JointType.ElbowLeft },
        { JointType.ElbowLeft, JointType.ShoulderLeft },
        { JointType.ShoulderLeft, JointType.SpineShoulder },

        { JointType.HandTipRight, JointType.HandRight },
        { JointType.ThumbRight, JointType.HandRight },
        { JointType.HandRight, JointType.WristRight },
        { JointType.WristRight, JointType.ElbowRight },
        { JointType.ElbowRight, JointType.ShoulderRight },
        { JointType.ShoulderRight, JointType.SpineShoulder },

        { JointType.SpineBase, JointType.SpineMid },
        { JointType.SpineMid, JointType.SpineShoulder },
        { JointType.SpineShoulder, JointType.Neck },
        { JointType.Neck, JointType.Head },
    };

    private void Update()
    {

        if (!ShowSkeleton)
        {
            return;
        }

        Body[] data = CylavelKinect2.Instance.Bodies;

        if (data == null)
        {
            return;
        }

        // Collected first so that every stale entry can be found before any new one is created.
        List<ulong> trackedIds = new List<ulong>();

        foreach (var body in data)
        {
            if (body == null)
            {
                continue;
            }

            if (body.IsTracked)
            {
                trackedIds.Add(body.TrackingId);
            }
        }

        // Copy of the keys, because entries are removed from the dictionary inside the loop below.
        List<ulong> knownIds = new List<ulong>(m_Bodies.Keys);

        // First delete untracked bodies
        foreach (ulong trackingId in knownIds)
        {
            // Destroying before creating keeps a body that left this frame from reusing a stale
            // skeleton object.
            if (!trackedIds.Contains(trackingId))
            {
                Destroy(m_Bodies[trackingId]);
                m_Bodies.Remove(trackingId);
            }
        }

        foreach (var body in data)
        {
            if (body == null)
            {
                continue;
            }

            if (body.IsTracked)
            {
                // A body seen for the first time gets its joint objects built once; later frames
                // only move them.
                if (!m_Bodies.ContainsKey(body.TrackingId))
                {
                    m_Bodies[body.TrackingId] = CreateBodyObject(body.TrackingId);
                }

                RefreshBodyObject(body, m_Bodies[body.TrackingId]);
            }
        }
    }

    /// <summary>
    /// Creates a new body skeleton.
    /// </summary>
    /// <param name="id">Id of the body.</param>
    /// <returns>A new body skeleton.</returns>
    private GameObject CreateBodyObject(ulong id)
    {
        GameObject body = new GameObject("Body:" + id);
        
        // Relies on the joint enum running contiguously from SpineBase to ThumbRight, so one child
        // is made per joint.
        for (JointType jt = JointType.SpineBase; jt <= JointType.ThumbRight; jt++)
        {
            GameObject jointObj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            LineRenderer lr = jointObj.AddComponent<LineRenderer>();
            lr.SetVertexCount(2);
            lr.material = BoneMaterial;
            lr.SetWidth(SkeletonBoneWidth, SkeletonBoneWidth);
            jointObj.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            // The child is named after the joint so that RefreshBodyObject can find it again by
            // name.
            jointObj.name = jt.ToString();
            jointObj.transform.parent = body.transform;
        }

        return body;
    }


    /// <summary>
    /// Updates the specified body skeleton.
    /// </summary>
    /// <param name="body">The Kinect data.</param>
    /// <param name="bodyObject">The object to update.</param>
    private void RefreshBodyObject(Body body, GameObject bodyObject)
    {
        for (JointType jt = JointType.SpineBase; jt <= JointType.ThumbRight; jt++)
        {
            Joint sourceJoint = body.Joints[jt];
            Joint? targetJoint = null;

            // Joints with no entry in the bone map, such as Head, draw no bone and get their line
            // renderer turned off.
            if (_BoneMap.ContainsKey(jt))
            {
                targetJoint = body.Joints[_BoneMap[jt]];
            }

            // Assumes the child was created by CreateBodyObject; a missing name would leave
            // jointObj null here.
            Transform jointObj = bodyObject.transform.FindChild(jt.ToString());
            jointObj.localPosition = GetVector3FromJoint(sourceJoint);

            LineRenderer lr = jointObj.GetComponent<LineRenderer>();
            if (targetJoint.HasValue)
            {
                lr.SetPosition(0, jointObj.localPosition);
                lr.SetPosition(1, GetVector3FromJoint(targetJoint.Value));
                // The bone colour runs from this joint's tracking state to its parent's, so a
                // half-tracked bone shows as a gradient.
                lr.SetColors(GetColorForState(sourceJoint.TrackingState), GetColorForState(targetJoint.Value.TrackingState));
            }
            else
            {
                lr.enabled = false;
            }
        }
    }

    /// <summary>
    /// Gets the game space position of a tracked body joint.
    /// </summary>
    /// <param name="joint">The tracked body joint.</param>
    /// <returns>The game space position.</returns>
    private Vector3 GetVector3FromJoint(Joint joint)
    {
        // X and Y follow SkeletonSize but depth always uses a fixed factor of 10, so changing the
        // size does not stretch the skeleton in Z.
        return new Vector3(joint.Position.X * SkeletonSize, joint.Position.Y * SkeletonSize, joint.Position.Z * 10);
    }

    /// <summary>
    /// Gets a color representing the tracking state of a body joint.
    /// </summary>
    /// <param name="state">The tracking state.</param>
    /// <returns>The color.</returns>
    private Color GetColorForState(TrackingState state)
    {
        switch (state)
        {
        case TrackingState.Tracked:
            return Color.green;

        case TrackingState.Inferred:
            return Color.yellow;

        default:
            return Color.red;
        }
    }
}
