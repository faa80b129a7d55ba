using Core.Interface;
using UnityEngine;

namespace Modules.GameLoop
{
  /// <summary>
  /// Starts game sessions and returns to the welcome screen.
  /// </summary>
  public interface IGameLoopModule : IBaseModule
  {
    IGameLoopInstance ActiveInstance { get; }

    void StartSequence(string sequenceName);
    Coroutine GoToWelcomeScreen(bool isReplay);
  }
}
