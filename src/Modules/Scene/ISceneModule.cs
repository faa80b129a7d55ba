using Core.DataTypes.Id;
using Core.Interface;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Modules.Scene
{
	/// <summary>
	/// Loads and unloads the game's scenes from the asset bundles.
	/// </summary>
	public interface ISceneModule : IBaseModule
	{
		bool IsLoaded(SceneId sceneId);
		Coroutine PreloadScene(SceneId sceneId);
		Coroutine LoadSceneAsync(SceneId sceneId, LoadSceneMode loadSceneMode);
		Coroutine LoadAndWaitForScene(SceneId sceneId);
		void SetActive(SceneId sceneId);
		Coroutine Unload(SceneId sceneId);
	}
}
