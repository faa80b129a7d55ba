/*
 * Keeps a list of registered UToggleButtons and switches every other member off when one reports
 * it turned on, which gives radio-button behavior. Buttons add and remove themselves through
 * RegisterToggle and UnregisterToggle. The buttons read AllowSwitchOff to refuse clicks that would
 * turn an on button off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;

namespace Modules.UI
{
    public class UToggleGroup : UIBehaviour
    {
        [SerializeField] private bool allowSwitchOff;

        public virtual bool AllowSwitchOff => allowSwitchOff;

        public int ActiveToggleCount()
        {
            return toggles.Count(x => x.ToggledOn);
        }

        public bool AnyTogglesOn()
        {
            return toggles.Find(x => x.ToggledOn) != null;
        }

        public void ClearAllToggles(bool triggerEvents = false)
        {
            for (int i = 0; i < toggles.Count; i++)
            {
                // Every button is set off. A button already off sees no change and raises nothing,
                // so events fire only for buttons that were on, and only when triggerEvents is
                // set.
                toggles[i].SetToggleValue(false, toggles[i].ToggledOn && triggerEvents);
            }
        }

        public virtual void NotifyToggleOn(UToggleButton notifier)
        {
            for (int i = 0; i < toggles.Count; i++)
            {
                if (toggles[i] == notifier)
                {
                    continue;
                }

                // Events fire for each button that actually switches off; a button already off
                // sees no change and stays silent.
                toggles[i].SetToggleValue(false, true);
            }
        }

        public virtual void RegisterToggle(UToggleButton toggleButton)
        {
            // A duplicate registration is ignored, so each button appears at most once and
            // NotifyToggleOn calls it once.
            if (!toggles.Contains(toggleButton))
            {
                toggles.Add(toggleButton);
            }
        }

        public virtual void UnregisterToggle(UToggleButton toggleButton)
        {
            if (toggles.Contains(toggleButton))
            {
                toggles.Remove(toggleButton);
            }
        }

        protected List<UToggleButton> toggles = new();
    }
}
