namespace QuadeVo.AtoB
{
    /// <summary>
    /// Kinds of A-to-B item bodies; a name is the key ItemsBodies.GetBody looks up.
    /// </summary>
    public enum BodyType
    {
        Coins
    }
}
