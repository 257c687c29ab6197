using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Core
{
    /// <summary>
    /// Scene change behind a full-screen colour: half the duration fades it in, the scene loads,
    /// the other half fades it out. The cover survives the load and is destroyed at the end.
    /// </summary>
    public static class Transition
    {
        public static void LoadLevel(string scene, float duration, Color color)
        {
            var cover = new GameObject("Transition");
            Object.DontDestroyOnLoad(cover);
            cover.AddComponent<Canvas>().sortingOrder = short.MaxValue;
            var image = cover.AddComponent<Image>();
            image.color = new Color(color.r, color.g, color.b, 0);
            image.DOFade(1, duration / 2).OnComplete(() =>
            {
                SceneManager.LoadScene(scene);
                image.DOFade(0, duration / 2).OnComplete(() => Object.Destroy(cover));
            });
        }
    }
}
