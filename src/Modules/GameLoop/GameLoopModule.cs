/*
 * Owns the game loop across runs. Initialization loads the config and each sequence asset it
 * lists, shows the cinematic bars and starts the menu music. StartSequence picks a sequence by
 * name and starts a run. StartGame waits for any previous instance to go, covers the screen with
 * the transition view, drops the title scene and creates a GameLoopInstance with a clone of the
 * chosen sequence. GoToWelcomeScreen destroys the running instance and then either replays at once
 * or restores the title screen and lifts the cover.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Modules.GameLoop;
using Modules.UI;
using Core.Interface;
using Modules.Scene;
using Core.DataTypes.Id;
using Torrotor.Unity.AssetBundle;
using Modules.StuntControls;
using Players;
using Modules.Sound;

namespace Modules.GameLoop
{
  public class GameLoopModule : BaseModule, IGameLoopModule
  {
    private GameLoopInstance gameLoopInstance;
    private MetaGameSequence metaGameSequence;
    private IUIModule uiModule;
    private ISceneModule sceneModule;
    private MetaGameSequence[] sequences;
    private IStuntControlModule stuntControlModule;
    private CinematicBarsScreenView cinematicBarView;
    private ISoundModule soundModule;

    public IGameLoopInstance ActiveInstance => gameLoopInstance;
    
    public GameLoopModule(AssetPath moduleConfigPath) : base(moduleConfigPath)
    {
    }

    protected override IEnumerator Initialize_Internal()
    {
      uiModule = GameEngine.Module<IUIModule>();
      sceneModule = GameEngine.Module<ISceneModule>();
      stuntControlModule = GameEngine.Module<IStuntControlModule>();
      soundModule = GameEngine.Module<ISoundModule>();

      var request = AssetBundleModule.GetAsset<GameLoopModuleConfig>(moduleConfigPath);
      yield return request;

      var sequenceList = new List<MetaGameSequence>();

      AddManagedRequest(request);
      // Sequences load one after another in config order, and that array is what StartSequence
      // later searches by name.
      foreach (var path in request.Asset.Sequences)
      {
        var sequenceRequest = AssetBundleModule.GetAsset<MetaGameSequence>(path);
        yield return sequenceRequest;
        AddManagedRequest(sequenceRequest);
        sequenceList.Add(sequenceRequest.Asset);
      }
      sequences = sequenceList.ToArray();

      yield return uiModule.ShowViewAsync(EScreen.CinematicBarsScreenView, EViewLayer.Modal);
      cinematicBarView = uiModule.GetView<CinematicBarsScreenView>(EScreen.CinematicBarsScreenView);

      soundModule.PlaySound(new SoundId("music_menu"));
    }

    private IEnumerator StartGame(GamePlayer player)
    {
      // Destroy takes effect at the end of the frame, so after Reset the old instance still tests
      // true until then. The field is never nulled; Unity's overloaded bool check turns false once
      // the object is gone.
      while (gameLoopInstance)
      {
        yield return null;
      }

      // When the cover is not up, this waits out any running transition, shows the cover and waits
      // for its transition to end, so the scene changes below happen behind it.
      if (!uiModule.IsViewRevealed(EScreen.SceneTransitionScreenView))
      {
        while (uiModule.IsTransitioning(EScreen.SceneTransitionScreenView))
        {
          yield return null;
        }
        
        yield return uiModule.ShowViewAsync(EScreen.SceneTransitionScreenView, EViewLayer.Prompt);
        while (uiModule.IsTransitioning(EScreen.SceneTransitionScreenView))
        {
          yield return null;
        }
      }

      if (sceneModule.IsLoaded(new SceneId("titlescreen")))
      {
        sceneModule.Unload(new SceneId("titlescreen"));
      }
      gameLoopInstance = GameEngine.AddComponent<GameLoopInstance>();
      // A clone is run so the loaded asset stays unchanged for later runs; the instance disposes
      // that clone in its TearDown.
      yield return gameLoopInstance.Begin(metaGameSequence.Clone(), player);
    }

    public void StartSequence(string sequenceName)
    {
      soundModule.StopSoundGroup(new SoundId("music_menu"));
      // With no matching name the field becomes null, and the Clone call in StartGame then throws.
      metaGameSequence = sequences.FirstOrDefault(sequence => sequence.name == sequenceName);
      StartCoroutine(StartGame(stuntControlModule.ActivePlayer));
    }

    public void Reset()
    {
      if (gameLoopInstance)
      {
        // Destroying the component runs its OnDestroy, which tears the run down.
        Object.Destroy(gameLoopInstance);
      }
    }

    public Coroutine GoToWelcomeScreen(bool isReplay)
    {
      // A replay goes straight back into a run, which plays without the menu music.
      if (!isReplay)
      {
        soundModule.PlaySound(new SoundId("music_menu"));
      }
      stuntControlModule.UpdateGameState(false);
      Reset();

      if (!isReplay)
      {
        return StartCoroutine(GoToWelcomeScreen_Internal());
      }

      return StartCoroutine(StartGame(stuntControlModule.ActivePlayer));
    }

    private IEnumerator GoToWelcomeScreen_Internal()
    {
      while (uiModule.IsTransitioning(EScreen.SceneTransitionScreenView))
      {
        yield return null;
      }

      yield return GameEngine.Module<ISceneModule>().LoadSceneAsync(new SceneId("titlescreen"), UnityEngine.SceneManagement.LoadSceneMode.Additive);

      yield return uiModule.ShowViewAsync(EScreen.TitleScreenView, EViewLayer.Prompt);

      // The cover closes only after the title scene and view are ready beneath it.
      uiModule.CloseView(EScreen.SceneTransitionScreenView, new CloseViewParameters
      {
        outroAnimationState = "CloudOutBot"
      });
    }
  }
}
