/*
 * Fly controller whose speed follows a curve over map progress and ignores the player's throttle
 * input.
 */
using UnityEngine;

namespace Modules.Aircraft.Controllers
{
	[CreateAssetMenu(menuName = "Aircraft/AircraftController/LandingController", fileName = "LandingController")]
	public class LandingController : FlyController
	{
		[SerializeField]
		private AnimationCurve throttleDecay;

		protected override float Throttle(Modules.Inputs.Inputs currentInput)
		{
			return throttleDecay.Evaluate(GameStatus.MapPercent);
		}
	}
}
