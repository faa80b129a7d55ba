/*
 * Turns a particle system's emission on and plays it, or turns emission off and then stops or
 * pauses it, depending on two flags.
 */
using UnityEngine;

namespace Modules.Aircraft.AnimationTrigger
{
	public class ToggleParticuleEmissionTrigger : AircraftAnimationTrigger
	{
		[SerializeField]
		private ParticleSystem particule;

		[SerializeField] 
		private bool isActive;
		[SerializeField] 
		private bool stopInsteadOfPause;

		protected override void Execute(string triggerName)
		{
			var emissionModule = particule.emission;
			emissionModule.enabled = isActive;

			if (isActive)
			{
				particule.Play();
			}
			else
			{
				if (stopInsteadOfPause)
				{
					particule.Stop();
				}
				else
				{
					particule.Pause();
				}
				
			}
		}
	}
}
