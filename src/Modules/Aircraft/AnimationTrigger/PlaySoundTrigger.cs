/*
 * Plays a configured sound through the sound module when its trigger fires. An invalid sound id
 * logs a warning tied to this component and plays nothing.
 */
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Aircraft.AnimationTrigger
{
	public class PlaySoundTrigger : AircraftAnimationTrigger
	{
		[SerializeField]
		private SoundId soundId;
		

		protected override void Execute(string triggerName)
		{
			if (soundId.IsValid == false)
			{
				Debug.LogWarning($"Invalid sound id triggered for trigger name: {triggerName}", this);
				return;
			}

			GameEngine.Module<Sound.ISoundModule>().PlaySound(soundId);
		}
	}
}
