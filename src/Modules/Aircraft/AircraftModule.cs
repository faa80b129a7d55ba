/*
 * Loads the module config from asset bundles and indexes its parameter entries by id. It then
 * loads each entry's prefab into that entry, then the shared aircraft prefab. Each request is
 * yielded before its asset is read, so loads run one after another, and each request is passed to
 * AddManagedRequest. Id lookups work only after this coroutine has finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;


namespace Modules.Aircraft
{
	public class AircraftModule : BaseModule, IAircraftModule
	{
		public AircraftModule(AssetPath moduleConfigPath = null) : base(moduleConfigPath) 
		{
		}
		
		protected override IEnumerator Initialize_Internal()
		{
			var configRequest = AssetBundleModule.GetAsset<AircraftModuleConfig>(moduleConfigPath);
			yield return configRequest;
			AddManagedRequest(configRequest);

			var config = configRequest.Asset;

			// ToDictionary throws if two entries share an id.
			aircraftParameters = config.AircraftsParameter
				.ToDictionary(parameters => parameters.Id, parameters => parameters);

			foreach (var aircraftParameter in aircraftParameters.Values)
			{
				var request = AssetBundleModule.GetAsset<GameObject>(aircraftParameter.Asset);
				yield return request;
				AddManagedRequest(request);
				aircraftParameter.WarmUp(request.Asset);
			}
			
			var aircraftRequest = AssetBundleModule.GetAsset<GameObject>(config.AircraftPrefab);
			yield return aircraftRequest;
			AddManagedRequest(aircraftRequest);
			AircraftPrefab = aircraftRequest.Asset;
		}

		public IAircraftParameters GetAircraftParameters(AircraftId id)
		{
			// Throws KeyNotFoundException for an id that is not in the config.
			return aircraftParameters[id];
		}


		private Dictionary<AircraftId, AircraftParameters> aircraftParameters;
		
		public GameObject AircraftPrefab { get; private set; }
	}
}
