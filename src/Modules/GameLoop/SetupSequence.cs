/*
 * A sequence whose execution runs, once, each of its events that can execute.
 */
using System.Collections;
using UnityEngine;

namespace Modules.GameLoop
{
  public class SetupSequence : BaseSequence
  {
    protected override IEnumerator ExecuteInternal()
    {
      yield return ExecuteEvents(Events, GameStatus);
    }
  }
}
