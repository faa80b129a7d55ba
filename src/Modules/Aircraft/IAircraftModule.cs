using Core.DataTypes.Id;
using Core.Interface;
using UnityEngine;

namespace Modules.Aircraft
{
	/// <summary>
	/// Holds the aircraft prefab and the parameters of every aircraft model.
	/// </summary>
	public interface IAircraftModule : IBaseModule
	{
		GameObject AircraftPrefab { get; }

		IAircraftParameters GetAircraftParameters(AircraftId id);
	}
}
