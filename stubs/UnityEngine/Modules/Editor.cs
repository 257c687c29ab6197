// Stand-in for the Unity engine: Gizmos, GUILayout and GUIContent (nothing is drawn) and WWW.EscapeURL.
using System.Net;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The given width and height are dropped here; Unity's layout options carry them.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    public class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }

    public class WWW
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
