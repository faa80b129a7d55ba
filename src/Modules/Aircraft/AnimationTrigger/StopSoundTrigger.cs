/*
 * Stops the sound group of a configured sound id when its trigger fires. If the id is invalid it
 * logs a warning and does nothing.
 */
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Aircraft.AnimationTrigger
{
	public class StopSoundTrigger : AircraftAnimationTrigger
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

			GameEngine.Module<Sound.ISoundModule>().StopSoundGroup(soundId);
		}
	}
}
