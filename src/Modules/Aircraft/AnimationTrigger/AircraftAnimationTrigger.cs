/*
 * Base for components that run an action when the sibling AircraftObject raises one configured
 * trigger name; RequireComponent makes sure that sibling exists. The subscription lasts from Awake
 * to OnDestroy, and names must match exactly, including case.
 */
using UnityEngine;

namespace Modules.Aircraft.AnimationTrigger
{
	[RequireComponent(typeof(Modules.Aircraft.AircraftObject))]
	public abstract class AircraftAnimationTrigger : MonoBehaviour
	{
		[SerializeField]
		private string animationTrigger; //eg "takeoff" animation trigger 

		private void Awake()
		{
			GetComponent<AircraftObject>().OnAnimationTrigger += OnTriggerReceived;
		}


		private void OnDestroy()
		{
			GetComponent<AircraftObject>().OnAnimationTrigger -= OnTriggerReceived;
		}


		private void OnTriggerReceived(string triggerName)
		{
			if (triggerName == animationTrigger)
				Execute(triggerName);
		}

		protected abstract void Execute(string triggerName);

	}
}
