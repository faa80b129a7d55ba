/*
 * Plays a click sound whenever the required Button on this object is clicked. The listener is
 * added in Awake and removed in OnDestroy, and an invalid SoundId plays nothing.
 */
using Core.DataTypes.Id;
using Modules.Sound;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSfx : MonoBehaviour {
    [SerializeField] private SoundId clickSound = new SoundId("SFX_Button_Generic");
    private ISoundModule soundModule;

    public SoundId ClickSound { set => clickSound = value; }

    private void Awake() {
        soundModule = GameEngine.Module<ISoundModule>();
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnDestroy() {
        GetComponent<Button>()?.onClick.RemoveListener(OnClick);
    }

    public void OnClick() {
        if (clickSound.IsValid)
            soundModule.PlaySound(clickSound);
    }
}
