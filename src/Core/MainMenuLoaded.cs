/*
 * Starts the menu music, then yields until the UI module finishes showing SprintZeroScreenView;
 * Unity runs Start as a coroutine because it returns IEnumerator.
 */
using System.Collections;
using Core.DataTypes.Id;
using Modules.Sound;
using Modules.UI;
using UnityEngine;

namespace Core
{
	public class MainMenuLoaded : MonoBehaviour
	{
		[SerializeField] private SoundId musicId;

		private IEnumerator Start()
		{
			GameEngine.Module<ISoundModule>().PlaySound(musicId);
			yield return GameEngine.Module<Interface.IUIModule>().ShowViewAsync(EScreen.SprintZeroScreenView);
		}
	}
}
