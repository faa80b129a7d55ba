/*
 * Unity component that advances the current input controller once per frame while enabled and
 * exposes that controller's latest readings. Swapping controllers destroys the previous one and
 * then calls Init on the new one.
 */
using Modules.Inputs.Listeners;
using UnityEngine;

namespace Modules.Inputs
{
    public class InputListener : MonoBehaviour
    {
        /// <summary>
        /// With no controller set, this yields a zero-filled Inputs.
        /// </summary>
        public Inputs Inputs => controller?.Inputs ?? default;

        private bool isEnabled;
        private BaseInputController controller;

        private void Update()
        {
            // isEnabled starts false, so nothing updates until SetEnabled(true) is called and a
            // controller has been set.
            if (!isEnabled || !controller) return;
            controller.Update();
        }

        public void SetCurrentListener(BaseInputController controller)
        {
            // The clone it replaces is no longer used.
            if (this.controller) Destroy(this.controller);
            this.controller = controller;
            this.controller.Init();
        }

        public void SetEnabled(bool isEnabled)
        {
            this.isEnabled = isEnabled;
        }
    }
}
