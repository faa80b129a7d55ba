using System;
using Core.DataTypes.Id;
using Core.Interface;

namespace Modules.Sound
{
    /// <summary>
    /// Plays and stops sounds by id, with a volume setting per sound type.
    /// </summary>
    public interface ISoundModule : IBaseModule
    {
        SoundObject PlaySound(SoundId soundId, SoundArguments args = null, Action<SoundObject> onSoundReady = null);
        SoundObject PlaySound(string soundId, Action<SoundObject> onSoundReady = null);
        void StopSoundGroup(SoundId soundId);
        void UpdatePlayingSounds();

        int GetVolumeModifier(ESoundType type);
        void SetVolumeModifier(ESoundType type, int modifier);
    }
}
