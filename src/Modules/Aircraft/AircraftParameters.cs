/*
 * Per-aircraft tuning asset: display name and year, the id used as the lookup key, pitch and roll
 * limits, roll tilt scale, a speed range and the path of the aircraft's own prefab. Prefab is an
 * auto-property, so Unity does not serialize it. It stays null until WarmUp stores the loaded
 * object, which the aircraft module does during initialization.
 */
using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Aircraft
{
	[CreateAssetMenu (fileName = "AircraftParameters")]
	public class AircraftParameters : ScriptableObject, IAircraftParameters
	{
		[SerializeField] private string aircraftName;
		[SerializeField] private string aircraftYear;
		[SerializeField] private AircraftId id;

		[SerializeField][Tooltip("The max angle the aircraft can move on the pitch axis. Half of the value is positive, the other half is negative.")] 
		private float pitchMaxVelocity;
		[SerializeField][Tooltip("The max angle the aircraft can move on the roll axis. Half of the value is positive, the other half is negative.")] 
		private float rollMaxVelocity;
		[SerializeField][Tooltip("The amplitude of the tilting effect when rolling.")]
		private float rollRotationScale;
		[SerializeField][Tooltip("The min speed the aircraft can go while flying. This will be the speed when the throttle is zero.")]
		private float minSpeed;
		[SerializeField][Tooltip("The max speed the aircraft can go while flying. This will be the speed when the throttle is max.")]
		private float maxSpeed;
		[SerializeField]
		private AssetPath asset;

		public string AircraftName => aircraftName;
		public string AircraftYear => aircraftYear;
		public float PitchMaxVelocity => pitchMaxVelocity;
		public float RollMaxVelocity => rollMaxVelocity;
		public float RollRotationScale => rollRotationScale;
		public float MinSpeed => minSpeed;
		public float MaxSpeed => maxSpeed;
		public AssetPath Asset => asset;
		public GameObject Prefab { get; private set; }
		public AircraftId Id => id;

		/// <summary>
		/// Stores the prefab on this asset instance, so every holder of the same parameters asset
		/// sees it after warm-up.
		/// </summary>
		public void WarmUp(GameObject prefab)
		{
			Prefab = prefab;
		}
	}
}
