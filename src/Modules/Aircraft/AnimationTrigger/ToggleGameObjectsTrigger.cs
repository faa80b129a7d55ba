/*
 * Sets every object in a configured array active or inactive, per the isActive flag, when its
 * trigger fires.
 */
using UnityEngine;

namespace Modules.Aircraft.AnimationTrigger
{
	public class ToggleGameObjectsTrigger : AircraftAnimationTrigger
	{
		[SerializeField]
		private GameObject[] gameObjects;
		
		[SerializeField] 
		private bool isActive;

		protected override void Execute(string triggerName)
		{
			foreach (var go in gameObjects)
			{
				go.SetActive(isActive);
			}
		}
	}
}
