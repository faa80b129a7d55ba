/*
 * Settings view that mirrors and changes the music and sound-effect volume. Setup reads each
 * current volume modifier from the sound module and shows the matching toggle state. Each toggle
 * flips its flag, animates it, logs an analytics event, stores 100 or 0 in PlayerPrefs under the
 * sound type's name, applies the same value to the sound module and refreshes the sounds already
 * playing. Button handlers only raise events for the controller.
 */
using System;
using System.Collections;
using Core;
using Modules.Sound;
using UnityEngine;

namespace Modules.UI
{
	public class SettingsScreenView : ScreenView, ISettingsScreenView
	{
		[SerializeField]
		private Animator musicToggleAnimator;
		[SerializeField]
		private Animator sfxToggleAnimator;

		public event Action OnClose;
		public event Action OnShowTutorial;
		public event Action OnShowTOU;
		public event Action OnShowPrivacyPolicy;

		private bool musicOn = true;
		private bool sfxOn = true;

		private ISoundModule soundModule;
		
		protected override IEnumerator Initialize_Internal()
		{
			soundModule = GameEngine.Module<ISoundModule>();
			// Any non-zero modifier counts as on, so only a value of exactly 0 shows the toggle as
			// off.
			musicOn = soundModule.GetVolumeModifier(ESoundType.Music) != 0;
			sfxOn = soundModule.GetVolumeModifier(ESoundType.Sfx) != 0;
			
			musicToggleAnimator.SetBool("On", musicOn);
			// Play jumps straight to the matching state, so the toggle opens in position without
			// running a transition.
			if (musicOn) musicToggleAnimator.Play("ANIM-Toggle-On");
			else musicToggleAnimator.Play("ANIM-Toggle-Off");

			sfxToggleAnimator.SetBool("On", sfxOn);
			if (sfxOn) sfxToggleAnimator.Play("ANIM-Toggle-On");
			else sfxToggleAnimator.Play("ANIM-Toggle-Off");

			yield return null;
		}

		public void Close()
		{
			OnClose?.Invoke();
		}

		public void ShowTutorial()
		{
			OnShowTutorial?.Invoke();
		}

		public void ShowTOU()
		{
			OnShowTOU?.Invoke();
		}

		public void ShowPrivacyPolicy()
		{
			OnShowPrivacyPolicy?.Invoke();
		}
		
		public void ChangeMusicToggle()
		{
			musicOn = !musicOn;
			// On maps to 100 and off to 0, so each toggle flips between two stored values.
			int value = 0;
			if (musicOn)
			{
				musicToggleAnimator.SetBool("On", true);
				value = 100;
			}
			else
			{
				musicToggleAnimator.SetBool("On", false);
				value = 0;
			}

			GameEngine.Module<Analytics.IAnalyticsModule>().TrackEvent(new Analytics.AnalyticsMusicEvent(musicOn ? "on" : "off", "settings"));

			PlayerPrefs.SetInt(Sound.ESoundType.Music.ToString(), value);
			soundModule.SetVolumeModifier(Sound.ESoundType.Music, value);
			soundModule.UpdatePlayingSounds();
		}

		public void ChangeSFXToggle()
		{
			// Turning sound effects off stores 0 and also silences ambiance; turning them on
			// restores both to 100.
			sfxOn = !sfxOn;
			int value = 0;
			if (sfxOn)
			{
				sfxToggleAnimator.SetBool("On", true);
				value = 100;
			}
			else
			{
				sfxToggleAnimator.SetBool("On", false);
				value = 0;
			}

			GameEngine.Module<Analytics.IAnalyticsModule>().TrackEvent(new Analytics.AnalyticsSoundEffectEvent(sfxOn ? "on" : "off", "settings"));

			PlayerPrefs.SetInt(Sound.ESoundType.Sfx.ToString(), value);
			soundModule.SetVolumeModifier(Sound.ESoundType.Sfx, value);
			// Ambiance follows the SFX setting, as the sound module reads it at start.
			soundModule.SetVolumeModifier(Sound.ESoundType.Ambiance, value);
			soundModule.UpdatePlayingSounds();
		}
	}
}
