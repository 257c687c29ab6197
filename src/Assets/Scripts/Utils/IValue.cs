namespace Assets.Scripts.Utils
{
    /// <summary>
    /// A term of an expression: a number, a parameter or an operation over other terms.
    /// </summary>
    public interface IValue
    {
        float Value { get; }
    }
}
