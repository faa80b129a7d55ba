/*
 * Sets one configured object active or inactive, per the isActive flag, when its trigger fires.
 */
using UnityEngine;

namespace Modules.Aircraft.AnimationTrigger
{
	public class ToggleGameObjectTrigger : AircraftAnimationTrigger
	{
		[SerializeField]
		private GameObject gameObject;
		
		[SerializeField] 
		private bool isActive;

		protected override void Execute(string triggerName)
		{
			gameObject.SetActive(isActive);
		}
	}
}
