/*
 * Pause screen view holding references to the music and sound-effect toggles; its setup only waits
 * one frame.
 */
using System.Collections;
using UnityEngine;

namespace Modules.UI
{
	public class PauseScreenView : ScreenView, IPauseScreenView
	{

		[SerializeField]
		private GameObject musicToggle;
		[SerializeField]
		private GameObject sfxToggle;
		

		protected override IEnumerator Initialize_Internal()
		{

			yield return null;
		}
	}
}
