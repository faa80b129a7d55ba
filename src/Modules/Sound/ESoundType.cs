namespace Modules.Sound
{
    /// <summary>
    /// Volume group of a sound; the name is also its PlayerPrefs key.
    /// </summary>
    public enum ESoundType
    {
        Sfx,
        Music,
        Ambiance,
    }
}
