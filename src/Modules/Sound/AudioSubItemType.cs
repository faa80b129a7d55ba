namespace Modules.Sound
{
    /// <summary>
    /// What a sound sub item plays: a clip, from its clip path.
    /// </summary>
    public enum AudioSubItemType
    {
        Clip,
    }
}
