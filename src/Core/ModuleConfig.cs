/*
 * Asset holding the asset path of each module's configuration and exposing each path through a
 * read-only property. ModuleInitializer loads it from Resources under "ModuleConfig" and passes
 * the scene, UI, sound, input, aircraft, camera, map and game loop paths to those modules'
 * constructors. Modules built without a config take no entry here.
 */
using Torrotor.Unity.AssetBundle;
using UnityEngine;

namespace Core
{
	public class ModuleConfig : ScriptableObject
	{
		[SerializeField] private AssetPath aircraftModuleConfig;
		[SerializeField] private AssetPath cameraModuleConfig;
		[SerializeField] private AssetPath gameLoopModuleConfig;
		[SerializeField] private AssetPath inputModuleConfig;
		[SerializeField] private AssetPath mapModuleConfig;
		[SerializeField] private AssetPath sceneModuleConfig;
		[SerializeField] private AssetPath soundModuleConfig;
		[SerializeField] private AssetPath uiModuleConfig;
		[SerializeField] private AssetPath funFactModuleConfig;

		public AssetPath AircraftModuleConfig => aircraftModuleConfig;
		public AssetPath CameraModuleConfig => cameraModuleConfig;
		public AssetPath GameLoopModuleConfig => gameLoopModuleConfig;
		public AssetPath InputModuleConfig => inputModuleConfig;
		public AssetPath MapModuleConfig => mapModuleConfig;
		public AssetPath SceneModuleConfig => sceneModuleConfig;
		public AssetPath SoundModuleConfig => soundModuleConfig;
		public AssetPath UiModuleConfig => uiModuleConfig;
		public AssetPath FunFactModuleConfig => funFactModuleConfig;
	}
}
