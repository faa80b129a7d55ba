using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Interface;
using Modules.UI;
using UnityEngine;

namespace Modules.GameLoop
{
  public static class Transitions
  {
    /// <summary>
    /// An ordered list of sequences. Execute runs them one after another through Init, Preload,
    /// Activate, Execute and Unload. Once the first sequence is active, the scene-transition cover
    /// that opened the run is closed.
    /// </summary>
    [Serializable]
    public class Transition : IDisposable
    {
      [SerializeField] private BaseSequence[] sequences = new BaseSequence[0];

      public IEnumerable<BaseSequence> Sequences => sequences;

      public IEnumerator Execute(GameStatus status)
      {
        for (var i = 0; i < sequences.Length; i++)
        {
          var sequence = sequences[i];

          // A clone starts without a status, so every sequence is initialised here before it
          // loads. The index is the position inside this transition.
          status.IsInTransition = true;
          yield return sequence.Init(i, status);
          yield return sequence.Preload();
          yield return sequence.Activate();
          status.ActiveSequence = sequence;
          status.IsInTransition = false;

          if (i == 0)
          {
            CloseSceneTransition();
          }

          yield return sequence.Execute();

          yield return sequence.Unload();
          // Another transition, started by an event of this sequence, may own the status by now.
          if (status.ActiveSequence == sequence)
          {
            status.ActiveSequence = null;
          }
        }
      }

      /// <summary>
      /// Closes the cover shown when the run started (or replayed); a cover that is still
      /// animating, or not shown at all, is left alone.
      /// </summary>
      private static void CloseSceneTransition()
      {
        IUIModule uiModule = GameEngine.Module<IUIModule>();
        if (uiModule.IsTransitioning(EScreen.SceneTransitionScreenView))
        {
          return;
        }

        if (uiModule.IsViewRevealed(EScreen.SceneTransitionScreenView))
        {
          uiModule.CloseView(EScreen.SceneTransitionScreenView);
        }
      }

      /// <summary>
      /// Sequences are cloned too, so every run gets its own load, activation and event state.
      /// </summary>
      public Transition Clone()
      {
        return new Transition
        {
          sequences = sequences.Select(sequence => sequence.Clone()).ToArray()
        };
      }

      public void Dispose()
      {
        foreach (var sequence in sequences)
        {
          sequence.Dispose();
        }
      }
    }
  }
}
