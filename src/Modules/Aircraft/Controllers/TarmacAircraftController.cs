/*
 * Roll-out controller that starts at a configured speed and slows it linearly each frame until it
 * reaches zero. At zero it raises landingstopmoving and stop_engine once and stops updating.
 */
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Aircraft.Controllers
{
    public class TarmacAircraftController : BaseAircraftController
    {
        [SerializeField]
        private float slowDownRate;
        [SerializeField]
        private float initialSpeed;

        private float currentSpeed;
        private bool isStopped;
		
        private IAircraft Aircraft => GameStatus.Aircraft;

		public override void Init(IGameStatus gameStatus)
        {
            base.Init(gameStatus);
            currentSpeed = initialSpeed;
            Aircraft.ClearRollEffect();
		}

        public override void Update()
        {
	        // Checked before base.Update, so a stopped controller does nothing at all.
	        if (isStopped)
				  return;
			    
	        base.Update();

            // Speed never goes below zero: initial speed 30 at rate 10 reaches zero after three
            // seconds.
            currentSpeed = Mathf.Max(currentSpeed - slowDownRate * Time.deltaTime, 0);
            
            Aircraft.MoveBy(new Vector3(0, 0, currentSpeed * Time.deltaTime));
            
            if (currentSpeed <= 0)
            {
                isStopped = true;
                GameStatus.Events.Trigger(new Util.EventId("landingstopmoving"));
                GameStatus.Aircraft.TriggerEvent("stop_engine");
            }
        }
    }
}
