// Stands in for the Kinect for Windows SDK 2.0 (namespace Windows.Kinect): the body data types
// (Body, Joint, JointType, TrackingState, HandState, TrackingConfidence, CameraSpacePoint).
// The bodies are filled by BodyFrame.GetAndRefreshBodyData (KinectSensor.cs) from a recording.
using System.Collections.Generic;

namespace Windows.Kinect
{
    /// <summary>A point in camera space, in metres.</summary>
    public struct CameraSpacePoint
    {
        public float X;
        public float Y;
        public float Z;
    }

    /// <summary>Body joints, in the SDK's order.</summary>
    public enum JointType
    {
        SpineBase, SpineMid, Neck, Head,
        ShoulderLeft, ElbowLeft, WristLeft, HandLeft,
        ShoulderRight, ElbowRight, WristRight, HandRight,
        HipLeft, KneeLeft, AnkleLeft, FootLeft,
        HipRight, KneeRight, AnkleRight, FootRight,
        SpineShoulder, HandTipLeft, ThumbLeft, HandTipRight, ThumbRight
    }

    public enum TrackingState { NotTracked, Inferred, Tracked }

    public enum HandState { Unknown, NotTracked, Open, Closed, Lasso }

    public enum TrackingConfidence { Low, High }

    /// <summary>One joint of a body.</summary>
    public struct Joint
    {
        public JointType JointType;
        public CameraSpacePoint Position;
        public TrackingState TrackingState;
    }

    /// <summary>
    /// One body slot of the sensor; refreshed in place each frame. An untracked slot has id 0,
    /// unknown hands and every joint NotTracked at the origin.
    /// </summary>
    public sealed class Body
    {
        public bool IsTracked { get; internal set; }
        public ulong TrackingId { get; internal set; }
        public HandState HandLeftState { get; internal set; }
        public HandState HandRightState { get; internal set; }
        public TrackingConfidence HandLeftConfidence { get; internal set; }
        public TrackingConfidence HandRightConfidence { get; internal set; }
        public Dictionary<JointType, Joint> Joints { get; private set; }

        internal Body()
        {
            Joints = new Dictionary<JointType, Joint>();
            Clear();
        }

        /// <summary>Makes the slot untracked.</summary>
        internal void Clear()
        {
            IsTracked = false;
            TrackingId = 0;
            HandLeftState = HandRightState = HandState.Unknown;
            HandLeftConfidence = HandRightConfidence = TrackingConfidence.Low;
            for (JointType jt = JointType.SpineBase; jt <= JointType.ThumbRight; jt++)
            {
                Joints[jt] = new Joint { JointType = jt };
            }
        }
    }
}
