/*
 * Base for a sky dome driven by the game. Init stores the status and starts a coroutine that loads
 * the dome asset, instantiates it and sets its material offset. That coroutine then starts an
 * updater that calls OnUpdate every frame while ShouldUpdate holds. OnDestroy undoes these steps.
 */
using System.Collections;
using Torrotor.Unity.AssetBundle;
using Modules.AssetBundle;
using IAssetBundleModule = Modules.AssetBundle.IAssetBundleModule;
using UnityEngine;

namespace Modules.Map.SkyDome
{
    public abstract class BaseSkyDome : ScriptableObject
    {
        [SerializeField]
        private AssetPath skyDomeAsset;

        [SerializeField]
        private Vector2 materialOffset;

        protected abstract bool ShouldUpdate { get; }

        /// <summary>
        /// Kept so that OnDestroy can release the loaded asset.
        /// </summary>
        private IAssetRequest<GameObject> skyDomeAssetRequest;

        private Material skyDomeMaterial;
        
        protected Transform SkyDome { get; private set; }

        protected GameLoop.IGameStatus GameStatus { get; private set; }

        private Coroutine updaterCoroutine;
        
        protected virtual void OnUpdate()
        {
        }

        public Coroutine Init(GameLoop.IGameStatus gameStatus)
        {
            this.GameStatus = gameStatus;
            // The returned coroutine ends once the dome is instantiated and the updater has
            // started, so callers can wait for the dome.
            return GameEngine.CoroutineRunner.Invoke(InstantiateSkyDome());
        }

        protected virtual IEnumerator InitInternal()
        {
            yield break;
        }

        private IEnumerator InstantiateSkyDome()
        {
            var assetBundleModule = GameEngine.Module<IAssetBundleModule>();
            this.skyDomeAssetRequest = assetBundleModule.GetAsset<GameObject>(this.skyDomeAsset);
            yield return this.skyDomeAssetRequest;

            this.SkyDome = Instantiate(this.skyDomeAssetRequest.Asset).transform;
            this.skyDomeMaterial = this.SkyDome.GetComponent<Renderer>().sharedMaterial;
            // sharedMaterial is the material asset itself, so the offset applies to every renderer
            // that uses it, not just this dome.
            this.skyDomeMaterial.mainTextureOffset = this.materialOffset;
            this.updaterCoroutine = GameEngine.CoroutineRunner.Invoke(this.Updater());
        }

        private IEnumerator Updater()
        {
            // ShouldUpdate is checked before each frame; once it turns false, the updater ends and
            // is not restarted.
            while (this.ShouldUpdate)
            {
                OnUpdate();
                yield return null;
            }
        }

        /// <summary>
        /// Stops the updater, removes the dome, which were created outside this asset, and
        /// releases the dome's asset.
        /// </summary>
        private void OnDestroy()
        {
            if (this.updaterCoroutine != null)
                GameEngine.CoroutineStopper.Invoke(this.updaterCoroutine);
                
            if(this.SkyDome)
                Destroy(this.SkyDome.gameObject);

            if (this.skyDomeAssetRequest != null)
                this.skyDomeAssetRequest.Unload();
        }
    }
}
