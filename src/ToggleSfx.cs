/*
 * Plays one sound when the required toggle button is physically clicked on and another when it is
 * clicked off. It subscribes in Awake only if at least one sound is valid and unsubscribes under
 * the same check in OnDestroy.
 */
using Core.DataTypes.Id;
using Modules.Sound;
using Modules.UI;
using UnityEngine;

[RequireComponent(typeof(UToggleButton))]
public class ToggleSfx : MonoBehaviour {
    [SerializeField] private SoundId toggleOnSoundId = new SoundId("SFX_Button_Generic");
    [SerializeField] private SoundId toggleOffSoundId = new SoundId("");
    private ISoundModule soundModule;

    private void Awake() {
        soundModule = GameEngine.Module<ISoundModule>();
        var uToggle = GetComponent<UToggleButton>();
        // This check matches the one in OnDestroy, so the listener is removed in exactly the cases
        // where it was added.
        if (toggleOnSoundId.IsValid || toggleOffSoundId.IsValid)
            uToggle.OnPhysicalPointerClickEventHandler.AddListener(OnPointerClick);
    }

    private void OnDestroy() {
        var uToggle = GetComponent<UToggleButton>();
        if (uToggle != null) {
            if (toggleOnSoundId.IsValid || toggleOffSoundId.IsValid)
                uToggle.OnPhysicalPointerClickEventHandler.RemoveListener(OnPointerClick);
        }
    }

    public void OnPointerClick(bool toggle) {
        if (toggle) {
            if (toggleOnSoundId.IsValid)
                soundModule.PlaySound(toggleOnSoundId);
        } else {
            if (toggleOffSoundId.IsValid)
                soundModule.PlaySound(toggleOffSoundId);
        }
    }
}
