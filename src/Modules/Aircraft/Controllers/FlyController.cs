/*
 * Free-flight controller. Each frame it places a scene aim target ahead of the aircraft inside the
 * corridor, shifted sideways and vertically by smoothed roll and pitch input. It then turns the
 * aircraft toward that target, moves it forward and tilts it with roll. The aim target is created
 * in Init and destroyed along with this controller.
 */
using UnityEngine;

namespace Modules.Aircraft.Controllers
{
	[CreateAssetMenu(menuName = "Aircraft/AircraftController/FlyController", fileName = "FlyController")]
	public class FlyController: BaseAircraftController
	{
		[SerializeField] private Vector3 lookAtOffset;
		
		private Transform aimTransform;
		private float rollVelocity;
		private float pitchVelocity;
		private Smoother horizontalSmoother;
		private Smoother verticalSmoother;

		
		private IAircraft Aircraft => GameStatus.Aircraft;
		private IAircraftParameters Parameters => GameStatus.AircraftParameters;

		public override void Init(Modules.GameLoop.IGameStatus gameStatus)
		{
			base.Init(gameStatus);
			aimTransform = new GameObject("aimTarget").transform;
			horizontalSmoother = new Smoother();
			verticalSmoother = new Smoother();
			aimTransform.position = Aircraft.Position;
		}

		private void OnDestroy()
		{
			if (aimTransform)
			{
				Destroy(aimTransform.gameObject);
			}
		}

		public override void Update()
		{
			base.Update();
			
			// With no parameters the aircraft does not move this frame.
			if (Parameters == null)
				return;

			
			var currentInput = GameStatus.ReadInputs();
			var aimPos = aimTransform.position;
			var speed = Throttle(currentInput);
			// Looks further ahead at higher speed: z 100, speed 20 and deltaTime 1/60 give 100 +
			// 10 + 20 = 130.
			var forwardOffset = Aircraft.Position.z + 10f + speed * 60f * Time.deltaTime;
			var corridorBounds = GameStatus.CorridorBounds(forwardOffset);

			aimPos.x = horizontalSmoother.Smooth(GameStatus.MapSize.x, currentInput.Roll, Parameters.RollMaxVelocity);
			// Pitch is negated, so positive pitch input lowers the aim point.
			aimPos.y = verticalSmoother.Smooth(GameStatus.MapSize.y, -currentInput.Pitch, Parameters.PitchMaxVelocity);
			aimPos.z = 0;
			aimPos += new Vector3(corridorBounds.center.x, corridorBounds.center.y, forwardOffset);
			aimTransform.position = aimPos;
			
			Aircraft.LookAt(aimPos);
			// The forward step is speed*180*deltaTime. Speed 20 at 60 fps gives 60 units per frame.
			Aircraft.MoveBy(new Vector3(0, 0,speed * 180 * Time.deltaTime));
			Aircraft.Roll(currentInput.Roll * -Parameters.RollRotationScale);
			Aircraft.OffsetRotation(lookAtOffset);
		}

		protected virtual float Throttle(Modules.Inputs.Inputs currentInput)
		{
			// Linear in throttle: min 10, max 30 and throttle 0.5 give 20.
			return Parameters.MinSpeed + (Parameters.MaxSpeed - Parameters.MinSpeed) * currentInput.Throttle;
		}
	}
}
