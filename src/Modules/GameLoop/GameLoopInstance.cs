/*
 * Runs one game session as a component. Begin subscribes to cancellation, loads and activates the
 * container scene, spawns the aircraft and camera, builds the GameStatus shared by the whole run
 * and hands it to the meta sequence. While the run lasts, Update and FixedUpdate forward frames to
 * the current aircraft controller, and timer pickups feed scoring and time. Destroying the
 * component calls TearDown, which reverses this setup, restores the default scene and frees the
 * run's objects.
 */
using System.Collections;
using UnityEngine;
using Modules.Inputs;
using Modules.Aircraft;
using Modules.Cameras;
using Modules.Scene;
using Core.DataTypes.Id;
using Modules.Map;
using Players;
using Util;
using Modules.StuntControls;
using Spawner;
using Modules.Sound;
using Modules.UI;
using Core.Interface;

namespace Modules.GameLoop
{
  public class GameLoopInstance : MonoBehaviour, IGameLoopInstance
  {
    private IAircraftModule aircraftModule;
    private ICameraModule cameraModule;
    private ISceneModule sceneModule;
    private GameStatus gameStatus;
    private IInputModule inputModule;
    private MetaGameSequence gameSequence;
    private IStuntControlModule stuntControlModule;
    private float lastCollectibleHitTime;

    public IGameStatus GameStatus => gameStatus;

    private void Awake()
    {
      inputModule = GameEngine.Module<IInputModule>();
      sceneModule = GameEngine.Module<ISceneModule>();
      aircraftModule = GameEngine.Module<IAircraftModule>();
      cameraModule = GameEngine.Module<ICameraModule>();
      stuntControlModule = GameEngine.Module<IStuntControlModule>();

      inputModule.SetEnable(true);
    }

    private void OnDestroy()
    {
      TearDown();
    }

    private void TearDown()
    {
      stuntControlModule.CancelGame -= OnCancelGame;
      sceneModule.SetActive(new SceneId("default"));
      sceneModule.Unload(new SceneId("container"));

      gameStatus.Events.RemoveListener(new EventId("TimerCollected"), CollectibleHit);
      // The run's HUDs close with it, behind the cover, so the next run shows its own.
      IUIModule uiModule = GameEngine.Module<IUIModule>();
      foreach (EScreen hud in new[] { EScreen.TakeOffScreenView, EScreen.FlyingHudScreenView, EScreen.LandingScreenView })
      {
        if (uiModule.IsViewRevealed(hud)) uiModule.CloseView(hud, new CloseViewParameters(skipOutro: true));
      }
      gameSequence.Dispose();
      gameStatus.Dispose();
      gameStatus = null;

      Resources.UnloadUnusedAssets();
    }

    public Coroutine Begin(MetaGameSequence metaGameSequence, GamePlayer gamePlayer)
    {
      stuntControlModule.CancelGame += OnCancelGame;
      gameSequence = metaGameSequence;
      return StartCoroutine(Begin_Internal(gameSequence, gamePlayer));
    }

    private void OnCancelGame()
    {
      // Unsubscribing before triggering means a repeated cancel request raises the event only once
      // per run.
      stuntControlModule.CancelGame -= OnCancelGame;
      gameStatus.Events.Trigger(new EventId("cancelgame"));
    }

    private IEnumerator Begin_Internal(MetaGameSequence metaGameSequence, GamePlayer gamePlayer)
    {
      yield return sceneModule.LoadAndWaitForScene(new SceneId("container"));
      // Making the container scene active first places the aircraft instantiated below in it, so
      // the later unload of that scene takes it along.
      sceneModule.SetActive(new SceneId("container"));

      var aircraft = Instantiate(aircraftModule.AircraftPrefab).GetComponent<IAircraft>();
      var gameCamera = cameraModule.CreateGameCameraInstance();

      gameStatus = new GameStatus
      {
        MapState = EMapState.Setup,
        Aircraft = aircraft,
        ReadInputs = ReadInputs,
        Camera = gameCamera,
        GameStartTime = TimeUtil.Epoch,
        ActivePlayer = gamePlayer,
        Events = new GlobalEvent()
      };
      gameCamera.SetGameStatus(gameStatus);


      gameStatus.Events.AddListener(new EventId("TimerCollected"), CollectibleHit);

      yield return metaGameSequence.Begin(gameStatus);
    }

    private Inputs.Inputs ReadInputs()
    {
      // Combines live device input with the run's InputSettings through the * operator. This
      // method is what GameStatus receives as ReadInputs.
      return inputModule.Current * gameStatus.Input;
    }

    private void Update()
    {
      // gameStatus is null before Begin_Internal builds it and after TearDown, and the controller
      // may not be assigned yet, hence the null-conditional calls.
      gameStatus?.AircraftController?.Update();
    }

    private void FixedUpdate()
    {
      gameStatus?.AircraftController?.FixedUpdate();
    }

    /// <summary>
    /// The event bus delivers an object; a payload that is not TimerData throws
    /// InvalidCastException here.
    /// </summary>
    private void CollectibleHit(object data) => CollectibleHit((TimerData)data);
    private void CollectibleHit(TimerData data)
    {
      // Throttles only the pickup sound: the timestamp moves on every hit, so hits 0.03 s apart
      // play just the first sound, while a hit 0.06 s after the last plays again. Score,
      // multiplier and time are granted on every hit.
      if (Time.realtimeSinceStartup - lastCollectibleHitTime > 0.05f)
      {
        GameEngine.Module<ISoundModule>().PlaySound(data.soundId);
      }
      lastCollectibleHitTime = Time.realtimeSinceStartup;
      gameStatus.Scoring.AddScoreWithMultiplier("collectible", data.score);
      gameStatus.Scoring.AddToMultiplierCounter();
      gameStatus.TimeManager.TimerCollected(data.time);
    }


  }
}
