/*
 * Serialized asset holding the per-aircraft parameter assets and the asset path of the shared
 * aircraft prefab, both read during module initialization.
 */
using Torrotor.Unity.AssetBundle;
using UnityEngine;

namespace Modules.Aircraft
{
	public class AircraftModuleConfig : ScriptableObject
	{
		[SerializeField] private AircraftParameters[] aircraftsParameter;
		[SerializeField] private AssetPath aircraftPrefab;
		
		public AircraftParameters[] AircraftsParameter => aircraftsParameter;
		public AssetPath AircraftPrefab => aircraftPrefab;

		public bool Assert() => true;
	}
}
