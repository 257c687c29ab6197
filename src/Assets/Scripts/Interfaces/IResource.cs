namespace Assets.Scripts.Interfaces
{
    /// <summary>
    /// A resource that the resource managers find by its Type key.
    /// </summary>
    public interface IResource<T>
    {
        T Type { get; }
    }
}
