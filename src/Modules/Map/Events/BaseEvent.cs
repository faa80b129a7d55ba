/*
 * Base for map events that run when their trigger allows. Execute runs the subclass body and then
 * marks the event done, so CanExecute stays false for that instance afterwards.
 */
using System;
using System.Collections;
using Modules.GameLoop;
using Modules.Map.Triggers;
using UnityEngine;

namespace Modules.Map.Events
{
    public abstract class BaseEvent : ScriptableObject, IDisposable
    {
        [SerializeField]
        protected BaseTrigger trigger;

        private bool executeComplete;

        protected abstract IEnumerator Execute_Internal(GameStatus gameStatus);

        public IEnumerator Execute(GameStatus gameStatus)
        {
            yield return Execute_Internal(gameStatus);
            // Set only after the body has run to its end, so an event that is still running can
            // pass CanExecute again.
            this.executeComplete = true;
        }

        public bool CanExecute(GameStatus gameStatus)
        {
            return !this.executeComplete && this.trigger.CanExecute(gameStatus);
        }

        public BaseEvent Clone()
        {
            BaseEvent instance = Instantiate(this);
            // The trigger is cloned too, so copies don't share trigger state.
            instance.trigger = this.trigger.Clone();
            return instance;
        }
        
        public void Dispose()
        {
            this.trigger.Dispose();
            Destroy(this);
        }
        
        public IEnumerator Activate(GameStatus gameStatus)
        {
            yield return this.trigger.Activate(gameStatus);
        }
    }
}
