// Stand-in for the Unity engine's Input with its touch, mouse, key, location (GPS) and gyroscope
// devices. The host gives the readings; as on a phone, the mouse follows the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
    }

    public class LocationService
    {
        public bool isEnabledByUser { get; set; } = true;
        public LocationServiceStatus status { get; set; }
        public LocationInfo lastData { get; set; }

        /// <summary>The service waits for the device's first fix.</summary>
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            if (isEnabledByUser)
                status = LocationServiceStatus.Initializing;
        }

        public void Stop() { status = LocationServiceStatus.Stopped; }

        /// <summary>A new reading from the device (the host); a started service is then running.</summary>
        public void Fix(float latitude, float longitude)
        {
            lastData = new LocationInfo { latitude = latitude, longitude = longitude };
            if (status == LocationServiceStatus.Initializing)
                status = LocationServiceStatus.Running;
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>At rest a phone held upright in portrait, at which the catch camera looks level
        /// and ahead.</summary>
        public Quaternion attitude { get; set; } = Quaternion.Euler(90, 0, 0);
    }

    public static class Input
    {
        static List<Touch> touches = new List<Touch>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static LocationService location { get; private set; } = new LocationService();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        internal static void Reset()
        {
            touches.Clear();
            keysDown.Clear();
            location = new LocationService();
            gyro = new Gyroscope();
        }

        internal static void EndFrame() { keysDown.Clear(); }

        /// <summary>The touches of the coming frame (the host).</summary>
        public static void SetTouches(params Touch[] now)
        {
            touches = new List<Touch>(now);
            if (now.Length > 0)
                mousePosition = now[0].position;
        }

        /// <summary>A key pressed in the coming frame (the host).</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Began;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && touches.Count > 0 && touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled;
        }

        /// <summary>"Mouse X" and "Mouse Y": the pointer's movement times the default sensitivity 0.1.</summary>
        public static float GetAxis(string axisName)
        {
            if (touches.Count == 0)
                return 0;
            Vector2 d = touches[0].deltaPosition;
            return axisName == "Mouse X" ? d.x * 0.1f : axisName == "Mouse Y" ? d.y * 0.1f : 0;
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }
}
