/*
 * Drives an aircraft's transform and its swappable visual. Movement and look-at calls act on the
 * root transform, Roll smooths the bank angle on each call and reports the smoothing velocity to
 * the current visual, and UpdateVisual replaces that visual through a timed coroutine. The visual
 * is an AircraftObject instantiated under visualContainer. Event, trigger and visibility calls go
 * to it when one exists, and its animation triggers come back through AnimationTrigger and are
 * re-raised as OnAnimationComplete.
 */
using System;
using System.Collections;
using UnityEngine;
using Util;

namespace Modules.Aircraft
{
    public class Aircraft : MonoBehaviour, IAircraft
    {
        Rigidbody planeRigidbody;

        [SerializeField] private Transform visualContainer;
        [SerializeField] private float rollMaxModifier;
        /// <summary>
        /// There are three smoothing velocities, one for each input case (zero, negative and
        /// positive), so each case keeps its own smoothing state between calls.
        /// </summary>
        private float rollVelocity = 0;
        private float negativeRollVelocity = 0;
        private float positiveRollVelocity = 0;
        /// <summary>
        /// Holds the bank angle that Roll last wrote. It is kept here instead of being re-read from
        /// eulerAngles.z, which Unity reports in the range 0–360, so a bank of -10 would read back
        /// as 350.
        /// </summary>
        private float lastAngle = 0;
        private float time = 0;

        private AircraftObject aircraftObject;

        public event Action<string> OnAnimationComplete;

        private void Awake()
        {
            planeRigidbody = GetComponent<Rigidbody>();
        }

        public void MoveTo(Vector3 position)
        {
            this.transform.position = position;
        }

        public void MoveBy(Vector3 translation)
        {
            // Translate with no Space argument moves along the aircraft's local axes, so a forward
            // translation follows its current heading.
            this.transform.Translate(translation);
        }

        public void LookAt(Vector3 target)
        {
            this.transform.LookAt(target);
        }

        public void Roll(float roll)
        {
            Vector3 angles = transform.eulerAngles;
            // The target moves from the last angle toward the input, scaled by rollMaxModifier: a
            // last angle of 0, roll of 30 and modifier of 0.5 give 15.
            float target = lastAngle + (roll - lastAngle) * rollMaxModifier;
            // Only an input of exactly zero takes this branch; any non-zero value, however small,
            // uses one of the signed branches.
            if (Math.Abs(roll) < float.Epsilon)
            {
                angles.z = SmoothFloat.Smooth(20f, lastAngle, target, ref rollVelocity);
                if (aircraftObject != null)
                {
                    aircraftObject.UpdateRollVelocity(rollVelocity);
                }
            }
            else
            {
                time = 0;
                if (roll < 0)
                {
                    angles.z = SmoothFloat.Smooth(20f, lastAngle, target, ref negativeRollVelocity);
                    if (aircraftObject != null)
                    {
                        aircraftObject.UpdateRollVelocity(negativeRollVelocity);
                    }
                }
                else
                {
                    angles.z = SmoothFloat.Smooth(20f, lastAngle, target, ref positiveRollVelocity);
                    if (aircraftObject != null)
                    {
                        aircraftObject.UpdateRollVelocity(positiveRollVelocity);
                    }
                }
            }

            lastAngle = angles.z;
            transform.rotation = Quaternion.Euler(angles);
        }

        public void ClearRollEffect()
        {
            // Resets every axis, not only roll, and the angle the next roll smooths from.
            transform.rotation = Quaternion.identity;
            lastAngle = 0;
        }

        public void OffsetRotation(Vector3 offset)
        {
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + offset);
        }

        public void TriggerEvent(string eventName)
        {
            if (aircraftObject)
            {
                aircraftObject.TriggerEvent(eventName);
            }
        }

        Transform IAircraft.transform => transform;
        public Vector3 Position => transform.position;

        public void UpdateVisual(GameObject visual, Vector3 positionOffset, EAircraftAnim anim)
        {
            StartCoroutine(UpdateVisualInternal(visual, positionOffset, anim));

        }

        private IEnumerator UpdateVisualInternal(GameObject visual, Vector3 positionOffset, EAircraftAnim anim)
        {
            var oldAircraft = aircraftObject;
            if (oldAircraft)
            {
                // While the old visual plays its despawn effect for 1.5 seconds, aircraftObject
                // still points at it, so Roll and event calls keep reaching the old visual.
                oldAircraft.DespawnVfx.SetActive(true);
                yield return new WaitForSeconds(1.5f);
                oldAircraft.TriggerEvent("stop_engine");
            }

            var instantiatedVisual = UnityEngine.Object.Instantiate(visual, visualContainer);
            instantiatedVisual.transform.localPosition = positionOffset;

            // The visual prefab must carry AircraftObject on its root, or the subscription on the
            // next line throws.
            aircraftObject = instantiatedVisual.GetComponent<AircraftObject>();
            aircraftObject.OnAnimationTrigger += AnimationTrigger;
            
            TriggerAnim(anim);
            if (oldAircraft)
            {
                aircraftObject.TriggerEvent("transition_sfx");
            }
            // The old and new visuals exist together for 0.3 seconds before the old one is
            // destroyed.
            yield return new WaitForSeconds(0.3f);
            if (oldAircraft)
            {
                Destroy(oldAircraft.gameObject);
            }
        }

        public void SetVisibility(bool isVisible)
        {
            if (aircraftObject)
            {
                aircraftObject.SetVisibility(isVisible);
            }
        }

        public void TriggerAnim(EAircraftAnim anim)
        {
            TriggerAnimation(anim.ToString());
        }
        
        private void TriggerAnimation(string triggerName)
        {
            if (aircraftObject)
            {
                aircraftObject.SetTrigger(triggerName);
            }
        }
        
        public void AnimationTrigger(string animTrigger)
        {
            OnAnimationComplete?.Invoke(animTrigger);
        }
    }
}
