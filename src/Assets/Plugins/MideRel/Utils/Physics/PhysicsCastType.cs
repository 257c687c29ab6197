namespace Assets.Plugins.MideRel.Utils.Physics
{
    /// <summary>
    /// Shape of a PhysicsCastData cast.
    /// </summary>
    public enum PhysicsCastType
    {
        Box,
        Cone,
        Sphere,
        Capsule
    }
}
