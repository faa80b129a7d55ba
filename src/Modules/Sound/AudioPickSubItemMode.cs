namespace Modules.Sound
{
    /// <summary>
    /// How a sound item picks which of its sub items to play.
    /// </summary>
    public enum AudioPickSubItemMode
    {
        RandomNotSameTwice,
    }
}
