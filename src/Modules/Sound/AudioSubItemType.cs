namespace Modules.Sound
{
    /// <summary>
    /// What a sound sub item plays; SoundSubItem only stores it.
    /// </summary>
    public enum AudioSubItemType
    {
    }
}
