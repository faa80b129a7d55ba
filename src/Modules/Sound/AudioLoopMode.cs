namespace Modules.Sound
{
    /// <summary>
    /// How a sound item repeats; every mode but Single loops.
    /// </summary>
    public enum AudioLoopMode
    {
        Single,
        Loop,
    }
}
