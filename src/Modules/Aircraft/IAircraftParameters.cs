using UnityEngine;

namespace Modules.Aircraft
{
	/// <summary>
	/// Flight limits and display data of one aircraft model.
	/// </summary>
	public interface IAircraftParameters
	{
		string AircraftName { get; }
		string AircraftYear { get; }
		float PitchMaxVelocity { get; }
		float RollMaxVelocity { get; }
		float RollRotationScale { get; }
		float MinSpeed { get; }
		float MaxSpeed { get; }
		GameObject Prefab { get; }
	}
}
