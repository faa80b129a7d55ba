/*
 * Loads asset-bundle scenes by id and keeps, for each configured id, a load state and the Scene
 * handle. Initialization reads the config, builds the path and state tables, loads the default
 * scene additively and makes it active. Each public load or unload starts a coroutine that sets
 * the state before the bundle or scene operation and again after it. LoadAndWaitForScene waits out
 * an unload, starts a load only from None, and polls until Loaded. Most members index the tables
 * directly, so initialization must finish first and ids must be configured.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Modules.Scene
{
	public class SceneModule : BaseModule, ISceneModule
	{
		private Dictionary<SceneId, ScenePath> sceneDatabase;
		private Dictionary<SceneId, SceneInfo> sceneLoadState;
		private Camera backgroundSafeCamera;

		public SceneModule(AssetPath moduleConfigPath)
			: base(moduleConfigPath)
		{
			// An empty table here lets IsLoaded and IsSceneLoading return false before
			// initialization, instead of dereferencing null.
			sceneLoadState = new Dictionary<SceneId, SceneInfo>();
		}

		public bool IsLoaded(SceneId sceneId)
		{
			return sceneLoadState.ContainsKey(sceneId) && sceneLoadState[sceneId].state == ELoadState.Loaded;
		}

		public Coroutine PreloadScene(SceneId sceneId)
		{
			// Indexing directly throws KeyNotFoundException for an unconfigured id. A load starts
			// only from None; otherwise this returns null and there is no coroutine to wait on.
			if (sceneLoadState[sceneId].state == ELoadState.None)
			{
				return StartCoroutine(LoadSceneAsync_Internal(sceneId, LoadSceneMode.Additive));
			}

			return null;
		}

		public Coroutine LoadScene(SceneId sceneId, LoadSceneMode loadSceneMode)
		{
			// Unlike PreloadScene, this does not check the current state before loading.
			return StartCoroutine(LoadScene_Internal(sceneId, loadSceneMode));
		}

		public Coroutine LoadSceneAsync(SceneId sceneId, LoadSceneMode loadSceneMode)
		{
			return StartCoroutine(LoadSceneAsync_Internal(sceneId, loadSceneMode));
		}

		public void SetActive(SceneId sceneId)
		{
			// The handle is set only once a load finishes, so this should follow a completed load.
			SceneManager.SetActiveScene(sceneLoadState[sceneId].scene);
		}

		public Coroutine Unload(SceneId sceneId)
		{
			return StartCoroutine(Unload_Internal(sceneId));
		}

		public Coroutine LoadAndWaitForScene(SceneId sceneId)
		{
			return StartCoroutine(LoadAndWaitForScene_Internal(sceneId));
		}

		public bool IsSceneLoading(SceneId sceneId)
		{
			return sceneLoadState.ContainsKey(sceneId) && sceneLoadState[sceneId].state == ELoadState.Loading;
		}

		protected override IEnumerator Initialize_Internal()
		{
			var request = AssetBundleModule.GetAsset<SceneModuleConfig>(moduleConfigPath);
            yield return request;

            var config = request.Asset;
            sceneDatabase = config.SceneDatabase.ToDictionary(entry => entry.Id, entry => entry.Scene);
            // Replaces the constructor's empty table, and every configured id starts at None.
            sceneLoadState = sceneDatabase.Keys.ToDictionary(sceneId => sceneId, sceneId => new SceneInfo(sceneId));
            

            // Yielding on the coroutine waits for the load to finish, which is when the handle
            // that SetActive needs gets stored.
            yield return LoadSceneAsync(config.DefaultScene, LoadSceneMode.Additive);
            SetActive(config.DefaultScene);
            // The config is released only after its contents have been copied into the two
            // dictionaries.
            request.Unload();
        }

        private IEnumerator LoadScene_Internal(SceneId sceneId, LoadSceneMode loadSceneMode)
		{
			sceneLoadState[sceneId].state = ELoadState.Loading;

			var scenePath = sceneDatabase[sceneId];
			var sceneRequest = AssetBundleModule.GetScene(scenePath);
			yield return sceneRequest;

			sceneRequest.LoadScene(loadSceneMode);
			
			sceneLoadState[sceneId].state = ELoadState.Loaded;
			// The handle is looked up by scene name. SetActive and Unload use it later.
			sceneLoadState[sceneId].scene = SceneManager.GetSceneByName(scenePath.SceneName);
		}

		private IEnumerator LoadSceneAsync_Internal(SceneId sceneId, LoadSceneMode loadSceneMode)
		{
			sceneLoadState[sceneId].state = ELoadState.Loading;

			var scenePath = sceneDatabase[sceneId];
			var sceneRequest = AssetBundleModule.GetScene(scenePath);
			yield return sceneRequest;
			// Yielding on the async operation holds the coroutine until the scene has loaded, so
			// the state becomes Loaded only afterwards.
			yield return sceneRequest.LoadSceneAsync(loadSceneMode);
			sceneLoadState[sceneId].state = ELoadState.Loaded;
			sceneLoadState[sceneId].scene = SceneManager.GetSceneByName(scenePath.SceneName);
		}

		private IEnumerator Unload_Internal(SceneId sceneId)
		{
			// Unloading makes LoadAndWaitForScene wait. Returning to None afterwards lets
			// PreloadScene load the scene again.
			sceneLoadState[sceneId].state = ELoadState.Unloading;

			yield return SceneManager.UnloadSceneAsync(sceneLoadState[sceneId].scene);
			sceneLoadState[sceneId].state = ELoadState.None;
		}

		private IEnumerator LoadAndWaitForScene_Internal(SceneId sceneId)
		{
			// An unload under way (the previous run's scene on a replay) is waited out first. If a
			// load is already under way, this joins it instead of starting another, then polls
			// once per frame until Loaded.
			while (sceneLoadState.ContainsKey(sceneId) && sceneLoadState[sceneId].state == ELoadState.Unloading) yield return null;
			if (!sceneLoadState.ContainsKey(sceneId) || sceneLoadState[sceneId].state == ELoadState.None)
				PreloadScene(sceneId);
			while (!IsLoaded(sceneId)) yield return null;
		}

		/// <summary>
		/// A class rather than a struct, so assigning fields through a dictionary lookup changes
		/// the stored entry.
		/// </summary>
		private class SceneInfo
		{
			public SceneId sceneId;
			public ELoadState state;
			public UnityEngine.SceneManagement.Scene scene;

			public SceneInfo(SceneId sceneId)
			{
				this.sceneId = sceneId;
				this.state = ELoadState.None;
			}
		}

		private enum ELoadState
		{
			None,
			Loading,
			Loaded,
			Unloading,
		}
	}
}
