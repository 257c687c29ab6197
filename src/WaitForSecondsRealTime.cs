/// <summary>
/// Coroutine yield that waits the given real-time seconds from construction, unaffected by
/// Time.timeScale.
/// </summary>
public class WaitForSecondsRealTime: UnityEngine.CustomYieldInstruction
{
    private readonly float _waitTime;

    public WaitForSecondsRealTime(float waitTime)
    {
        _waitTime = waitTime + UnityEngine.Time.realtimeSinceStartup;
    }

    public override bool keepWaiting => UnityEngine.Time.realtimeSinceStartup < _waitTime;
}
