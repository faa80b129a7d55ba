/*
 * Creates one instance for each module interface type, then initializes the modules one after
 * another while reporting progress. The constructor only builds the map; InitModules has to be run
 * as a coroutine afterwards to bring the modules up. Callers can reach a module through the
 * Modules dictionary by its interface type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torrotor.Unity.AssetBundle.Updater;
using Core.Interface;
using UnityEngine;

namespace Core.Modules
{
	public class ModuleInitializer
	{
		public Dictionary<Type, IBaseModule> Modules { get; private set; }

		public ModuleInitializer(IUpdateProcess updateProcess, BuildInfo buildInfo)
		{
			CreateModules(updateProcess, buildInfo);
		}

		private void CreateModules(IUpdateProcess updateProcess, BuildInfo buildInfo)
		{
			// Resources.Load returns null when the asset is missing, so the map would then fail
			// with a null reference as soon as a config path is read.
			ModuleConfig moduleConfig = Resources.Load<ModuleConfig>("ModuleConfig");
			// Keys are interface types and values are concrete modules; listing the same interface
			// twice would throw while the dictionary is built.
			Modules = new Dictionary<Type, IBaseModule>
			{
				{ typeof(global::Modules.Analytics.IAnalyticsModule), new global::Modules.Analytics.AnalyticsModule(null)},
				{ typeof(global::Modules.AssetBundle.IAssetBundleModule), new global::Modules.AssetBundle.AssetBundleModule(updateProcess)},
				{ typeof(Networking.INetworkModule), new Networking.NetworkModule()},
				{ typeof(global::Modules.StuntControls.IStuntControlModule), new global::Modules.StuntControls.MockStuntControlModule() },

				{ typeof(global::Modules.Scene.ISceneModule), new global::Modules.Scene.SceneModule(moduleConfig.SceneModuleConfig)},
				{ typeof(IUIModule), new global::Modules.UI.UIModule(moduleConfig.UiModuleConfig) },
				{ typeof(global::Modules.Sound.ISoundModule), new global::Modules.Sound.SoundModule(moduleConfig.SoundModuleConfig) },
				{ typeof(global::Modules.Inputs.IInputModule), new global::Modules.Inputs.InputModule(moduleConfig.InputModuleConfig) },
				{ typeof(global::Modules.Aircraft.IAircraftModule), new global::Modules.Aircraft.AircraftModule(moduleConfig.AircraftModuleConfig) },
				{ typeof(global::Modules.Cameras.ICameraModule), new global::Modules.Cameras.CameraModule(moduleConfig.CameraModuleConfig) },
				{ typeof(global::Modules.Map.IMapModule), new global::Modules.Map.MapModule(moduleConfig.MapModuleConfig) },
				{ typeof(global::Modules.GameLoop.IGameLoopModule), new global::Modules.GameLoop.GameLoopModule(moduleConfig.GameLoopModuleConfig) },

			};
		}

		public IEnumerator InitModules(Action<float> progressionCallback)
		{
			// Copies the values to an array first, so a module that changes Modules during its own
			// initialization cannot disturb the loop.
			IBaseModule[] modules = Modules.Values.ToArray();
			int modulesLength = modules.Length;
			for (int i = 0; i < modulesLength; i++)
			{
				IBaseModule module = modules[i];
				// Yielding each module's Initialize makes a Unity coroutine finish one module
				// before it starts the next. Order follows the enumeration of Modules.Values.
				yield return module.Initialize();
				// Reports (i + 1) / count after module i finishes. With 4 modules the values are
				// 0.25, 0.5, 0.75 and 1. Max(1, …) guards a zero count.
				progressionCallback(((float)i + 1) / Mathf.Max(1, modulesLength));
			}
		}
	}
}
