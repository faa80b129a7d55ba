/*
 * Shows the how-to-play prompt and turns a key press into one of two outcomes fixed when the
 * screen opens. Initialize_Internal copies the input, the sequence and the start flag from the
 * view info and shows only the mobile animation. Update_Internal then calls StartGame on any frame
 * a key goes down.
 */
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.UI
{
	public class HowToPlayScreenView : ScreenView, IHowToPlayScreenView
	{
		[SerializeField]
		private GameObject mobileAnim;
		[SerializeField]
		private GameObject desktopAnim;
		[SerializeField]
		private TMPro.TextMeshProUGUI playerName;

		private InputId input;
		private string sequence;
		private bool startGame;

		public event System.Action<InputId, string> StartGameClick;
		public event System.Action Close;
		public bool StartGameOnCloseScreen => startGame;

		protected override System.Collections.IEnumerator Initialize_Internal()
		{
			HowToPlayScreenViewInfo info = ViewInfo as HowToPlayScreenViewInfo;
			input = info.InputId;
			sequence = info.SequenceName;
			startGame = info.StartGame;

			playerName.gameObject.SetActive(false);

			mobileAnim.SetActive(true);
			desktopAnim.SetActive(false);

			yield return null;
		}

		public void StartGame()
		{
			// With the flag set, listeners receive the stored input and sequence to begin a game;
			// otherwise the prompt only asks to be closed.
			if (startGame) StartGameClick?.Invoke(input, sequence);
			else Close?.Invoke();
		}

		protected override void Update_Internal()
		{
			if (Input.anyKeyDown)
			{
				StartGame();
			}
		}
	}
}
