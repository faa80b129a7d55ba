/*
 * Inspector-edited asset that lists the controller assets InputModule can switch between. Each
 * entry's Id becomes a dictionary key, so ids must be unique.
 */
using Modules.Inputs.Listeners;
using UnityEngine;

namespace Modules.Inputs
{
    [CreateAssetMenu(fileName = "InputModuleConfig")]
    public class InputModuleConfig : ScriptableObject 
    {
        public BaseInputController[] Controllers => controllers;
        
        [SerializeField]
        private BaseInputController[] controllers;
    }
}
