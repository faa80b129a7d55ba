/*
 * Static module lookup with a shared coroutine runner and stopper. The static constructor binds
 * both to a CoroutineComponent instance. Constructing an instance creates a persistent GameEngine
 * object and installs the module dictionary, which Module<T> and AddComponent<T> need.
 */
using System;
using System.Collections.Generic;
using Core.Interface;
using UnityEngine;
using Util;

public sealed class GameEngine : IDisposable {
    private static GameObject gameEngineGO;
    private static Dictionary<Type, IBaseModule> modules;
    private static Coroutine launchAppCoroutine;

    public GameEngine(Dictionary<Type, IBaseModule> modulesDict) {
        gameEngineGO = new GameObject("GameEngine");
        GameObject.DontDestroyOnLoad(gameEngineGO);

        modules = modulesDict;
    }

    public static CoroutineRunner CoroutineRunner { get; private set; }

    public static CoroutineStopper CoroutineStopper { get; private set; }

    public static T AddComponent<T>() where T : Component {
        return gameEngineGO.AddComponent<T>();
    }

    /// <summary>
    /// Looks up by exact type, so a type that is not registered throws KeyNotFoundException.
    /// </summary>
    public static T Module<T>() where T : IBaseModule
        => (T)modules[typeof(T)];

    public void Dispose() {
        CoroutineRunner = null;

        foreach (var module in modules.Values) module.Dispose();

        modules.Clear();
        modules = null;
    }

    #region Static

    static GameEngine() {
        CoroutineRunner = new CoroutineRunner(CoroutineComponent.Instance.StartCoroutine);
        CoroutineStopper = new CoroutineStopper(CoroutineComponent.Instance.StopCoroutine);
    }

    #endregion
}
