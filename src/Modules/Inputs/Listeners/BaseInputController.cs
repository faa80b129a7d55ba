/*
 * Abstract asset base for input sources. Subclasses write the three protected fields in Update,
 * and Inputs builds a new snapshot from them on every read. Id is the key InputModule uses to
 * choose a controller.
 */
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Inputs.Listeners
{
	public abstract class BaseInputController : ScriptableObject 
	{
		public Inputs Inputs => new Inputs(currentPitch, currentRoll, currentThrottle);
		public InputId Id => id;

		[SerializeField]
		private InputId id;
		
		protected AttitudeInput currentPitch;
		protected AttitudeInput currentRoll;
		protected ThrottleInput currentThrottle;

		public abstract void Init();
		public abstract void Update();
	}
}
