/*
 * Base for event conditions. Subclasses decide CanExecute and may override activation, disposal
 * and cloning, which by default do nothing, destroy the trigger, and instantiate a copy.
 */
using System;
using System.Collections;
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Map.Triggers
{
    public abstract class BaseTrigger : ScriptableObject, IDisposable
    {
        public abstract bool CanExecute(GameStatus gameStatus);

        public virtual IEnumerator Activate(GameStatus gameStatus)
        {
            yield break;
        }

        public virtual void Dispose()
        {
            Destroy(this);
        }

        public virtual BaseTrigger Clone()
        {
            return Instantiate(this);
        }
    }
}
