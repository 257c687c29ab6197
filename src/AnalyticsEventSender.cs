using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Starts analytics for the whole run and posts each event's payload (base64 text of the JSON,
/// as bytes) as the body of a POST to Url.
/// </summary>
public class AnalyticsEventSender : MonoSingleton<AnalyticsEventSender>
{
    private static readonly HttpClient Client = new HttpClient();

    [SerializeField] private string _gameId;
    // Where events are posted; empty sends nothing.
    public string Url;

    protected override void InternalInit()
    {
        // Kept across scene loads, so one session covers the whole run.
        DontDestroyOnLoad(gameObject);
        AnalyticsManager.Init(_gameId);
    }

    protected override void InternalOnDestroy()
    {
    }

    private void OnApplicationPause(bool paused)
    {
        // A pause ends the session; a resume after MaxSecondsSessionPause or more starts a new one.
        if (paused)
        {
            AnalyticsManager.SendSessionEndEvent();
        }
        else if (AnalyticsManager.CheckIsSessionEnd())
        {
            AnalyticsManager.SendSessionStartEvent();
        }
    }

    public void SendEvent(byte[] data, Action<bool> onComplete)
    {
        if (string.IsNullOrEmpty(Url))
        {
            onComplete?.Invoke(false);
            return;
        }

        StartCoroutine(WaitForPost(Client.PostAsync(Url, new ByteArrayContent(data)), onComplete));
    }

    private IEnumerator WaitForPost(Task<HttpResponseMessage> post, Action<bool> onComplete)
    {
        // Polled once a frame, so onComplete runs on the main thread.
        while (!post.IsCompleted)
        {
            yield return null;
        }

        onComplete?.Invoke(post.Status == TaskStatus.RanToCompletion && post.Result.IsSuccessStatusCode);
    }
}
