// Stand-in for Vuforia: the started callbacks, the camera's focus and the ground-plane tracker.
using System;
using UnityEngine;

namespace Vuforia
{
    public class VuforiaARController
    {
        public static VuforiaARController Instance { get; } = new VuforiaARController();

        /// <summary>The callback runs once the scene's first frame has run; it goes with the scene.</summary>
        public void RegisterVuforiaStartedCallback(Action callback) => Host.sceneStarted.Add(callback);
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public bool SetFocusMode(FocusMode mode)
        {
            Host.Print("SetFocusMode " + mode);
            return true;
        }
    }

    public class Tracker { }

    public class PositionalDeviceTracker : Tracker { }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; } = new TrackerManager();

        /// <summary>False on a device without ground plane (the example's --no-ground-plane).</summary>
        public static bool GroundPlane = true;

        public T GetTracker<T>() where T : Tracker, new() => typeof(T) == typeof(PositionalDeviceTracker) && !GroundPlane ? null : new T();
    }
}
