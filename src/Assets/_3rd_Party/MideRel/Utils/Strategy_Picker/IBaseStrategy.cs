namespace Assets._3rd_Party.MideRel.Utils.Strategy_Picker
{
    /// <summary>
    /// A strategy that a strategy picker finds by the key it handles.
    /// </summary>
    public interface IBaseStrategy<TKey>
    {
        TKey HandledType { get; }
    }
}
