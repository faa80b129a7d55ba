/*
 * Module that loads its config asset, adds an InputListener component, and indexes the config's
 * controller assets by id. ChangeInput hands a fresh copy of the chosen controller to that
 * listener. SetEnable and Current forward to the listener. Initialize_Internal must have run
 * before the other members are used, because it creates both the listener and the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;
using Modules.Inputs.Listeners;
using UnityEngine;

namespace Modules.Inputs
{
    public class InputModule : BaseModule, IInputModule
    {
        public InputModule(AssetPath moduleConfigPath = null) : base(moduleConfigPath) { }

        private InputListener inputListener;
        private Dictionary<InputId, BaseInputController> listeners;
        
        protected override IEnumerator Initialize_Internal()
        {
            var request = AssetBundleModule.GetAsset<InputModuleConfig>(moduleConfigPath);
            yield return request;
            AddManagedRequest(request);

            var config = request.Asset;
            inputListener = GameEngine.AddComponent<InputListener>();
            // ToDictionary throws if two controllers share an Id, so each id in the config must be
            // unique.
            listeners = config.Controllers.ToDictionary(controller => controller.Id, controller => controller);
        }

        public void ChangeInput(InputId inputId)
        {
            // The stored asset is cloned rather than used directly, so per-run state such as
            // accumulated throttle lives on the copy and not on the config asset. An id missing
            // from the config throws KeyNotFoundException.
            var controller = UnityEngine.Object.Instantiate(listeners[inputId]);
            inputListener.SetCurrentListener(controller);
        }

        public void SetEnable(bool enabled)
        {
            inputListener.SetEnabled(enabled);
        }

        public Inputs Current => inputListener.Inputs;
    }
}
