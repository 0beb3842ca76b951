// Stands in for the Kinect for Windows SDK 2.0 (namespace Windows.Kinect): the sensor and its body
// source, reader and frames. There is no device: the sensor plays the recording file named by
// KinectSensor.RecordingFile (set by the start before the sensor is got). With none, or a missing
// file, the sensor is not available and gives no frames.
//
// Recording file: plain text, one frame a line ('#' lines are comments and not frames). While the
// sensor is open it advances one line per engine frame: the first engine frame after the one in
// which the sensor opened shows line 0, the next line 1, ...; after the last line the last frame is
// held. A line lists the tracked bodies, separated by '|' (at most 6; a blank line has none):
//   <trackingId> <left hand> <right hand> <joint> <joint> ...
//   trackingId: a number other than 0
//   hand:  <HandState>[:<TrackingConfidence>]       confidence defaults to High
//   joint: <JointType>=<x>,<y>,<z>[,<TrackingState>]  state defaults to Tracked; joints not listed
//          are NotTracked. Camera space in metres: x to the right of a body facing the sensor, y up,
//          z away from the sensor.
// Names are the enum names (any case); numbers use '.'. Example: one body, right hand raised, closed:
//   7 Open Closed:High SpineBase=0,0,2 SpineShoulder=0,0.5,2 HandRight=0.1,0.4,1.6
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Windows.Kinect
{
    public sealed class KinectSensor
    {
        /// <summary>Path of the recording the sensor plays; null: no sensor is available.</summary>
        public static string RecordingFile;

        private readonly string m_Path;
        private string[] m_Frames;
        private int m_OpenFrame;

        private KinectSensor(string path)
        {
            m_Path = path;
            BodyFrameSource = new BodyFrameSource(this);
        }

        public static KinectSensor GetDefault()
        {
            return new KinectSensor(RecordingFile);
        }

        public bool IsAvailable { get { return m_Path != null && File.Exists(m_Path); } }

        public bool IsOpen { get { return m_Frames != null; } }

        public BodyFrameSource BodyFrameSource { get; private set; }

        /// <summary>Reads the recording; its line 0 is shown from the next engine frame on.</summary>
        public void Open()
        {
            if (!IsAvailable || IsOpen)
            {
                return;
            }
            m_Frames = Array.FindAll(File.ReadAllLines(m_Path), l => !l.TrimStart().StartsWith("#"));
            m_OpenFrame = Time.frameCount;
        }

        public void Close()
        {
            m_Frames = null;
        }

        /// <summary>The line of the current engine frame, or null when closed or empty.</summary>
        internal string CurrentFrame()
        {
            if (m_Frames == null || m_Frames.Length == 0)
            {
                return null;
            }
            return m_Frames[Mathf.Clamp(Time.frameCount - m_OpenFrame - 1, 0, m_Frames.Length - 1)];
        }
    }

    public sealed class BodyFrameSource
    {
        private readonly KinectSensor m_Sensor;

        internal BodyFrameSource(KinectSensor sensor)
        {
            m_Sensor = sensor;
        }

        public int BodyCount { get { return 6; } }

        public BodyFrameReader OpenReader()
        {
            return new BodyFrameReader(m_Sensor);
        }
    }

    public sealed class BodyFrameReader : IDisposable
    {
        private KinectSensor m_Sensor;

        internal BodyFrameReader(KinectSensor sensor)
        {
            m_Sensor = sensor;
        }

        /// <summary>The frame of the current engine frame; null when there is none.</summary>
        public BodyFrame AcquireLatestFrame()
        {
            string line = m_Sensor == null ? null : m_Sensor.CurrentFrame();
            return line == null ? null : new BodyFrame(line);
        }

        public void Dispose()
        {
            m_Sensor = null;
        }
    }

    public sealed class BodyFrame : IDisposable
    {
        private readonly string m_Line;

        internal BodyFrame(string line)
        {
            m_Line = line;
        }

        /// <summary>
        /// Fills the slots with the frame's bodies in order (creating Body objects in empty slots);
        /// the remaining slots become untracked.
        /// </summary>
        public void GetAndRefreshBodyData(IList<Body> bodies)
        {
            string[] parts = Array.FindAll(m_Line.Split('|'), p => p.Trim().Length > 0);
            for (int i = 0; i < bodies.Count; i++)
            {
                if (bodies[i] == null)
                {
                    bodies[i] = new Body();
                }
                bodies[i].Clear();
                if (i < parts.Length)
                {
                    Read(bodies[i], parts[i]);
                }
            }
        }

        public void Dispose()
        {
        }

        private void Read(Body body, string text)
        {
            string[] tokens = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length < 3)
            {
                throw new FormatException("Kinect recording: body needs an id and two hands: " + text);
            }
            body.IsTracked = true;
            body.TrackingId = ulong.Parse(tokens[0], CultureInfo.InvariantCulture);
            HandState state;
            TrackingConfidence confidence;
            ReadHand(tokens[1], out state, out confidence);
            body.HandLeftState = state;
            body.HandLeftConfidence = confidence;
            ReadHand(tokens[2], out state, out confidence);
            body.HandRightState = state;
            body.HandRightConfidence = confidence;
            for (int i = 3; i < tokens.Length; i++)
            {
                string[] nameValues = tokens[i].Split('=');
                string[] v = nameValues.Length == 2 ? nameValues[1].Split(',') : new string[0];
                if (v.Length < 3 || v.Length > 4)
                {
                    throw new FormatException("Kinect recording: bad joint " + tokens[i]);
                }
                Joint joint = new Joint();
                joint.JointType = Enum.Parse<JointType>(nameValues[0], true);
                joint.Position.X = float.Parse(v[0], CultureInfo.InvariantCulture);
                joint.Position.Y = float.Parse(v[1], CultureInfo.InvariantCulture);
                joint.Position.Z = float.Parse(v[2], CultureInfo.InvariantCulture);
                joint.TrackingState = v.Length == 4 ? Enum.Parse<TrackingState>(v[3], true) : TrackingState.Tracked;
                body.Joints[joint.JointType] = joint;
            }
        }

        private static void ReadHand(string token, out HandState state, out TrackingConfidence confidence)
        {
            string[] parts = token.Split(':');
            state = Enum.Parse<HandState>(parts[0], true);
            confidence = parts.Length > 1 ? Enum.Parse<TrackingConfidence>(parts[1], true) : TrackingConfidence.High;
        }
    }
}
