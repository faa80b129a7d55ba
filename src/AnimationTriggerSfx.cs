/*
 * Plays a sound by name through the sound module looked up once in Awake; a null module makes
 * PlaySfx do nothing.
 */
using Core.DataTypes.Id;
using Modules.Sound;
using UnityEngine;

public class AnimationTriggerSfx : MonoBehaviour {
    private ISoundModule soundModule;
    

    private void Awake() {
        soundModule = GameEngine.Module<ISoundModule>();
    }

    public void PlaySfx(string sound) {
        soundModule?.PlaySound(new SoundId(sound));
    }
}
