/*
 * Shows the end-of-run score breakdown and counts each number up from zero with a looping sound.
 * Initialize_Internal zeroes the labels and fills two parallel lists of labels and their target
 * values. AnimateFields, started from Start, reveals the clock and then each listed label in
 * order, starting a count-up for each one. On a new record, the high score is counted up
 * separately afterwards. Replay and Quit are ignored for the first three seconds.
 */
using Core.DataTypes.Id;
using Modules.Sound;
using UnityEngine;

namespace Modules.UI
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using DG.Tweening;
	using TMPro;

	public class ResultsScreenView : ScreenView, IResultsScreenView
	{
		#region Inspector Fields

		[SerializeField]
		private GameObject mobileControlsContainer;
		[SerializeField]
		private GameObject desktopControlsContainer;
		[SerializeField]
		private GameObject leaderBoardPositionContainer;
		[SerializeField]
		private GameObject highScorePositionContainer;
		[SerializeField]
		private TextMeshProUGUI leaderBoardPositionLabel;
		[SerializeField]
		private TextMeshProUGUI highScoreLabel;
		[SerializeField]
		private TextMeshProUGUI highScoreTitleLabel;
		[SerializeField]
		private TextMeshProUGUI highScoreTitleMobileLabel;
		[SerializeField]
		private TextMeshProUGUI clockLabel;
		[SerializeField]
		private TextMeshProUGUI scoreLabel;
		[SerializeField]
		private TextMeshProUGUI timeRemainingLabel;
		[SerializeField]
		private TextMeshProUGUI takeoffLabel;
		[SerializeField]
		private TextMeshProUGUI landingLabel;
		[SerializeField]
		private TextMeshProUGUI totalScoreLabel;

		/// <summary>
		/// Kept in step with textFieldValues: the label at index i counts up to the value at index
		/// i, so both lists must be filled in the same order.
		/// </summary>
		private List<TextMeshProUGUI> textFields = new List<TextMeshProUGUI>();
		private List<int> textFieldValues = new List<int>();

		#endregion

		private IResultsScreenViewInfo viewInfo;

		private int tempValue;
		private float screenShowTime;

		public event Action Replay;
		public event Action Quit;
		private ISoundModule soundModule;
		/// <summary>
		/// Looping count-up sounds still playing; OnDestroy_Internal disposes any left here.
		/// </summary>
		private List<SoundObject> soundObjects;

		private void Start()
		{
			soundObjects = new List<SoundObject>();
			StartCoroutine(AnimateFields());
		}

		public override void OnReveal()
		{
			base.OnReveal();
			soundModule.PlaySound("screen.result.transition.in");
		}

		protected override IEnumerator Initialize_Internal()
		{
			soundModule = GameEngine.Module<ISoundModule>();
			screenShowTime = UnityEngine.Time.timeSinceLevelLoad;
			// Always passes true, so the mobile controls and the high-score box are shown, and the
			// desktop controls and the leaderboard box are hidden.
			ToggleContainers(true);

			textFields.Add(scoreLabel);
			textFields.Add(timeRemainingLabel);
			textFields.Add(takeoffLabel);
			textFields.Add(landingLabel);
			textFields.Add(totalScoreLabel);

			viewInfo = (IResultsScreenViewInfo) ViewInfo;
			// Splits the remaining seconds into mm:ss; 125 gives 2 and 5, shown as "02:05".
			var minutes = Mathf.Floor(viewInfo.RemainingTime / 60);
			var seconds = viewInfo.RemainingTime % 60;
			clockLabel.text = minutes.ToString("00") + ":" + seconds.ToString("00");
			// Each animated label must start as "0", because AnimateTexts parses the label text as
			// its starting value.
			UpdateTextfield(leaderBoardPositionLabel, 0);
			UpdateTextfield(highScoreLabel, 0);
			UpdateTextfield(scoreLabel, 0);
			UpdateTextfield(timeRemainingLabel, 0);
			UpdateTextfield(takeoffLabel, 0);
			UpdateTextfield(landingLabel, 0);
			UpdateTextfield(totalScoreLabel, 0);

			textFieldValues.Add(viewInfo.DistancePoints);
			textFieldValues.Add(viewInfo.RemainingTimeBonus);
			textFieldValues.Add(viewInfo.TakeoffPoints);
			textFieldValues.Add(viewInfo.LandingPoints);
			textFieldValues.Add(viewInfo.TotalPoints);

			// A total equal to or above the stored best counts as a new record, and the high-score
			// label is then animated after the record effect. Otherwise it joins the list as a
			// sixth field showing the old best.
			if (viewInfo.Highscore <= viewInfo.TotalPoints)
			{
				highScoreTitleMobileLabel.text = "New Record";
			}
			else
			{
				textFields.Add(highScoreLabel);
				textFieldValues.Add(viewInfo.Highscore);
				highScoreTitleMobileLabel.text = "Best Score";
			}
			yield break;
		}

		private void ToggleContainers(bool isMobile)
		{
			mobileControlsContainer.SetActive(isMobile);
			desktopControlsContainer.SetActive(!isMobile);
			highScorePositionContainer.SetActive(isMobile);
			leaderBoardPositionContainer.SetActive(!isMobile);
		}

		private void UpdateTextfield(TextMeshProUGUI field, int value)
		{
			field.text = value.ToString();
		}

		private IEnumerator AnimateFields()
		{
			// The two lists are read only after this 1.3 s lead-in, not when the coroutine starts.
			yield return new UnityEngine.WaitForSeconds(1f);
			clockLabel.GetComponentInParent<Animator>().Play("ANIM-Points-Appear");
			yield return new UnityEngine.WaitForSeconds(0.3f);

			for (int i = 0; i < textFields.Count; i++)
			{
				var textField = textFields[i];
				textField.GetComponentInParent<Animator>().Play("ANIM-Points-Appear");
				yield return new UnityEngine.WaitForSeconds(0.3f);
				// Each count-up runs in its own coroutine, so the next label appears 0.3 s later
				// while earlier ones are still counting.
				StartCoroutine(AnimateTexts(textField, textFieldValues[i]));
			}

			if (viewInfo.Highscore <= viewInfo.TotalPoints)
			{
				highScorePositionContainer.GetComponent<Animator>().Play("ANIM-ResultsScreen-NewRecord");
				yield return new UnityEngine.WaitForSeconds(0.8f);
				StartCoroutine(AnimateTexts(highScoreLabel, viewInfo.Highscore));
			}
		}

		private IEnumerator AnimateTexts(TextMeshProUGUI textField, int value)
		{
			// Tweens a local copy from the shown number to the target over 0.3 s and writes it to
			// the label each frame until it arrives. The write comes after the yield, so the final
			// value is always shown. A target not above the start, such as 0, skips the loop and
			// stops the sound at once.
			int currentValue = int.Parse(textField.text);
			DOTween.To(() => currentValue, x => currentValue = x, value, 0.3f);
			SoundObject soundObj = soundModule.PlaySound(new SoundId("result.point.increase.loop"));
			soundObjects.Add(soundObj);

			while (currentValue < value)
			{
				yield return null;
				textField.text = currentValue.ToString();
			}
			
			soundObjects.Remove(soundObj);
			soundObj.Dispose();
			soundModule.PlaySound(new SoundId("result.point.increase.out"));
		}

		public void OnReplay()
		{
			// Requests within 3 s of initialization, measured with timeSinceLevelLoad, are
			// dropped.
			if (UnityEngine.Time.timeSinceLevelLoad - screenShowTime > 3f)
			{
				Replay?.Invoke();
			}
		}

		public void OnQuit()
		{
			if (UnityEngine.Time.timeSinceLevelLoad - screenShowTime > 3f)
			{
				Quit?.Invoke();
			}
		}

		protected override void OnDestroy_Internal()
		{
			foreach (var soundObject in soundObjects)
			{
				soundObject.Dispose();
			}
			soundObjects.Clear();
		}
	}
}
