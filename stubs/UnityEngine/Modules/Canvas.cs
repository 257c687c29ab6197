// Stand-in for the Unity engine: Canvas and CanvasGroup (state only).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; }
        public Camera worldCamera { get; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }
}
