using UnityEngine;

namespace Util
{
	public static class SmoothFloat
	{
		/// <summary>
		/// Moves current towards target with Mathf.SmoothDamp over this frame's delta time, at most
		/// maxSpeed units per second. velocity carries the damping state between calls.
		/// </summary>
		public static float Smooth(float maxSpeed, float current, float target, ref float velocity, float smoothTime = 0.1f)
		{
			return Mathf.SmoothDamp(current, target, ref velocity, smoothTime, maxSpeed);
		}
	}
}
