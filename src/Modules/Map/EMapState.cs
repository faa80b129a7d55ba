namespace Modules.Map
{
    /// <summary>
    /// Progress of the active map: set up, flown, then complete.
    /// </summary>
    public enum EMapState
    {
        Setup,
        Running,
        Complete,
    }
}
