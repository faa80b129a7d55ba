/*
 * Result-screen controller: Init sets the aircraft's rotation once from configured Euler angles,
 * and nothing happens per frame.
 */
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Aircraft.Controllers
{
	[CreateAssetMenu(menuName = "Aircraft/AircraftController/ResultScreenAircraftController", fileName = "ResultScreenAircraftController")]
	public class ResultScreenAircraftController : BaseAircraftController
	{
		[SerializeField]
		private Vector3 aircraftRotation;

		public override void Init(IGameStatus gameStatus)
		{
			base.Init(gameStatus);
			gameStatus.Aircraft.transform.rotation = Quaternion.Euler(aircraftRotation);
		}
		
	}
}
