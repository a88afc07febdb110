// Stand-in for Unity's UnityEngine.SystemInfo (device id set by the host) and Handheld (vibrations counted for StandIn).
namespace UnityEngine
{
    public static class SystemInfo
    {
        internal const string DefaultDeviceId = "standin-device-0001";

        internal static string deviceId = DefaultDeviceId;

        public static string deviceUniqueIdentifier
        {
            get { return deviceId; }
        }
    }

    public static class Handheld
    {
        internal static int vibrations;

        public static void Vibrate()
        {
            vibrations++;
        }
    }
}
