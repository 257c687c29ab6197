/// <summary>
/// Something that can be triggered and then needs time before it is ready again.
/// </summary>
public interface IActivateable
{
    bool IsReady { get; }
    float Readiness { get; }
    bool TryActivate();
}
