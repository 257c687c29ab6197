// Stand-in for the Unity engine: SystemInfo, fixed values of one Android device.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "5f1c3a9e2b7d4c60a8e1f0b2c3d4e5f6";
        public static string deviceModel => "Google Pixel 4";
        public static string operatingSystem => "Android OS 10 / API-29 (QQ3A.200805.001/6578210)";
    }
}
