/*
 * Abstract base for engine modules. It tracks asset bundle requests and unloads them on Dispose.
 * It runs the subclass's Initialize_Internal coroutine through the engine's shared coroutine
 * runner, and InitComplete turns true once that coroutine finishes. Module lookups forward to
 * GameEngine's static dictionary, so that dictionary must be installed before they are used.
 */
using System.Collections;
using System.Collections.Generic;
using Torrotor.Unity.AssetBundle;
using Core.Interface;
using Modules.AssetBundle;
using IAssetBundleModule = Modules.AssetBundle.IAssetBundleModule;
using UnityEngine;

public abstract class BaseModule : IBaseModule {
    protected List<IRequest> assetBundleRequests;
    protected AssetPath moduleConfigPath;

    private IAssetBundleModule assetBundleModule;
    private Coroutine initializationRoutine;

    protected BaseModule(AssetPath moduleConfigPath = null) {
        assetBundleRequests = new List<IRequest>();
        this.moduleConfigPath = moduleConfigPath;
    }

    public bool InitComplete { get; private set; }

    /// <summary>
    /// Looked up on first access and cached in assetBundleModule after that.
    /// </summary>
    protected IAssetBundleModule AssetBundleModule =>
        assetBundleModule ?? (assetBundleModule = Module<IAssetBundleModule>());

    public virtual void Dispose() {
        foreach (var bundleRequest in assetBundleRequests)
            bundleRequest.Unload();

        assetBundleRequests.Clear();
        // Once the list is null, AddManagedRequest and a second Dispose throw.
        assetBundleRequests = null;
    }

    public Coroutine Initialize() {
        initializationRoutine = StartCoroutine(WrapInitialization());
        return initializationRoutine;
    }

    protected void AddManagedRequest(IRequest request) {
        assetBundleRequests.Add(request);
    }

    protected T Module<T>() where T : IBaseModule {
        return GameEngine.Module<T>();
    }

    protected Coroutine StartCoroutine(IEnumerator coroutine) {
        return GameEngine.CoroutineRunner.Invoke(coroutine);
    }

    protected void StopCoroutine(Coroutine coroutine) {
        GameEngine.CoroutineStopper.Invoke(coroutine);
    }

    protected abstract IEnumerator Initialize_Internal();

    /// <summary>
    /// InitComplete is false while Initialize_Internal runs and becomes true only when it
    /// completes.
    /// </summary>
    private IEnumerator WrapInitialization() {
        InitComplete = false;
        yield return Initialize_Internal();
        InitComplete = true;
    }
}
