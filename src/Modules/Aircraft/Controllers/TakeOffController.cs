/*
 * Runs the take-off phase. InitAsync waits three seconds, starts the engine animation and waits
 * three more. It then raises takeoffbegin, starts the take-off clock and schedules a start_moving
 * event two seconds later. Update speeds the aircraft up along a curve until the maximum time
 * passes, or until pitch input drops below -0.1 after the minimum time. TakeOff then scores the
 * run, raises the take-off events and animation, and keeps the aircraft at full speed for the
 * animation's length.
 */
using System.Collections;
using Core;
using Core.DataTypes.Id;
using Modules.Map;
using UnityEngine;
using Util;

namespace Modules.Aircraft.Controllers
{
	[CreateAssetMenu(menuName = "Aircraft/AircraftController/TakeOffController", fileName = "TakeOffController")]
	public class TakeOffController : BaseAircraftController
	{
		[SerializeField]
		private float takeOffMaxTime; //seconds

		[SerializeField]
		private float takeOffMinTime; //SECOND, takeoff score won't go under this time

		[SerializeField]
		private float takeOffMaxSpeed; //m/s
		
		[SerializeField]
		private float takeOffAnimTime; //seconds

		[SerializeField]
		private AnimationCurve takeOffSpeedRatio;//x= takeoff elapsed / takeOffMinTime // y= ratio of takeOffMaxSpeed

		[SerializeField] private TakeoffBonusScore takeoffBonus;
		
		[System.Serializable]
		public class TakeoffBonusScore
		{
			public float score;
			public AnimationCurve ratio; // x = takeofftime-takeoffmin/takeoffmax-takeoffmin	// y= ratio of score
		}
		private float beginTime;
		private bool takeOffAnimPlayed;
		private bool canTakeOffDispatched;
		private Sound.ISoundModule soundModule;

		private IAircraft Aircraft => GameStatus.Aircraft;

		public override IEnumerator InitAsync()
		{
			soundModule = GameEngine.Module<Sound.ISoundModule>();
			yield return new WaitForSeconds(3);
			Aircraft.TriggerAnim(EAircraftAnim.StartEngine);
			yield return new WaitForSeconds(3);
			GameStatus.Events.Trigger(new EventId("takeoffbegin"));
			beginTime = Time.timeSinceLevelLoad;
			GameEngine.CoroutineRunner.Invoke(TriggerVfxs());
		}
		
		private IEnumerator PlaySoundSequence() 
		{
			soundModule.PlaySound(new SoundId("wrighttakeoff"));
			yield return new WaitForSeconds(2f);
		}
		
		private IEnumerator TriggerVfxs()
		{
			yield return new WaitForSeconds(2);
			GameStatus.Aircraft.TriggerEvent("start_moving");
		}
		
		public override void Update()
		{
			base.Update();
			
			var currentInput = GameStatus.ReadInputs();
			var takeOffElapsed = Time.timeSinceLevelLoad - beginTime;

			// Once TakeOff has started, only its coroutine moves the aircraft.
			if (takeOffAnimPlayed)
			{
				return;
			}

			// cantakeoff is raised once, on the first frame past the minimum time.
			if (!canTakeOffDispatched && takeOffElapsed > takeOffMinTime)
			{
				canTakeOffDispatched = true;
				GameStatus.Events.Trigger(new EventId("cantakeoff"));
			}
			
			if (takeOffElapsed > takeOffMaxTime ||
			    (takeOffElapsed > takeOffMinTime &&
			     currentInput.Pitch < -0.1f))
			{
				GameEngine.CoroutineRunner.Invoke(TakeOff(takeOffElapsed));
			}
			// Speed ramps up over the minimum time. With a minimum of 4 seconds and 2 elapsed, the
			// ratio is 0.5 and speed is takeOffMaxSpeed times curve(0.5); past 4 seconds the ratio
			// stays at 1.
			var ratio = Mathf.Clamp01(takeOffElapsed / takeOffMinTime);
			var speed = takeOffMaxSpeed * takeOffSpeedRatio.Evaluate(ratio);
			MoveAirCraft(speed);
		}
		
		private IEnumerator TakeOff(float takeOffTime)
		{
			var score = CalculateTakeoffScore(takeOffTime, takeoffBonus);
			GameStatus.Scoring.AddScore("takeoff", score);
			GameStatus.Events.Trigger(new EventId("takeoff"));
			GameStatus.Aircraft.TriggerEvent("takeoff");
			takeOffAnimPlayed = true;
			
			Aircraft.TriggerAnim(EAircraftAnim.TakeOff);
			
			var takeoffAnimStart = Time.timeSinceLevelLoad;
			var remainingTakeoffTime = takeOffAnimTime - (Time.timeSinceLevelLoad - takeoffAnimStart);
			var triggeredComplete = false;
			while (remainingTakeoffTime > 0)
			{
				// The map is set complete once, when less than one second of the animation
				// remains.
				if (!triggeredComplete && remainingTakeoffTime < 1)
				{
					GameStatus.SetMapState(EMapState.Complete);
					triggeredComplete = true;
				}
				MoveAirCraft(takeOffMaxSpeed);
				yield return null;
				remainingTakeoffTime = takeOffAnimTime - (Time.timeSinceLevelLoad - takeoffAnimStart);
			}
		}

		private void MoveAirCraft(float throttle)
		{
			// throttle is a speed in m/s, so this frame moves it by throttle × deltaTime.
			Aircraft.MoveBy(new Vector3(0, 0,throttle * Time.deltaTime));
		}

		/// <summary>
		/// Also plays the success sound each time a score is computed.
		/// </summary>
		private float CalculateTakeoffScore(float takeoffTime, TakeoffBonusScore config)
		{
			// A later take-off gives a higher ratio: min 5, max 15 and take-off at 10 give 0.5.
			// With score 1000 and curve(0.5) of 0.8, the result is 800.
			var takeoffRatio = Mathf.Clamp01((takeoffTime - takeOffMinTime) / (takeOffMaxTime - takeOffMinTime));
			soundModule.PlaySound("successtakeoff");
			return Mathf.RoundToInt(config.score * config.ratio.Evaluate(takeoffRatio));
		}
	}
}
