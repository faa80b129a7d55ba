/*
 * Drives an aircraft's scene object. Each frame it feeds its flight control surfaces a roll value
 * set from outside, plus the transform's pitch and yaw angles. Animator animation-complete events
 * and events raised in code both go out through the one OnAnimationTrigger event that trigger
 * components listen to. Visibility switches all child renderers and a chosen set of objects
 * together.
 */
using System;
using AnimationEvents;
using UnityEngine;

namespace Modules.Aircraft
{
	public class AircraftObject : MonoBehaviour
	{
		[SerializeField] private GameObject[] visibilityToggle = default;
		[SerializeField] private Animator aircraftAnimator = default;
		[SerializeField] private GameObject despawnVfx = default;
		
		private FlightControlSurface[] surfaces;
		private Vector3 fcsInput;

		public GameObject DespawnVfx => despawnVfx;
		
		public event Action<string> OnAnimationTrigger;
		
		private void Awake()
		{
			surfaces = GetComponentsInChildren<FlightControlSurface>(true);
			foreach (var surface in surfaces)
			{
				surface.Init();
			}
			
			aircraftAnimator.gameObject.AddComponent<AnimationEventManager>()
				.OnAnimationComplete += AnimationComplete;
		}


		private void OnDestroy()
		{
			// Raising stop_engine here lets trigger components that match that name run when the
			// aircraft object is destroyed.
			TriggerEvent("stop_engine");
		}

		private void Update()
		{
			fcsInput.y = transform.eulerAngles.x;
			fcsInput.z = transform.eulerAngles.y;
			foreach (var surface in surfaces)
			{
				surface.UpdateRotation(fcsInput);
			}
		}
		
		public void UpdateRollVelocity(float velocity)
		{
			fcsInput.x = velocity;
		}
		
		private void AnimationComplete(string animTrigger)
		{
			OnAnimationTrigger?.Invoke(animTrigger);
		}
		
		public void SetTrigger(string triggerName)
		{
			aircraftAnimator.SetTrigger(triggerName);
		}
		
		public void TriggerEvent(string eventName)
		{
			AnimationComplete(eventName);
		}
		
		public void SetVisibility(bool isVisible)
		{
			var renderers = GetComponentsInChildren<Renderer>(true);
			foreach (var r in renderers)
			{
				r.enabled = isVisible;
			}
			
			foreach (var go in visibilityToggle)
			{
				go.SetActive(isVisible);
			}
		}
	}
}
