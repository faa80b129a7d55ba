/*
 * Waits for the game's "landing" event and then shows a one-word rating of the landing score.
 */
using Modules.GameLoop;
using UnityEngine;

namespace Modules.UI
{
	using System.Collections;
	using System.Linq;
	using TMPro;

	public class LandingScreenView : ScreenView, ILandingScreenView
	{
		[SerializeField]
		private GameObject landingFeedback;
		[SerializeField]
		private TakeOffScreenView.ActionFeedback[] feedbacks;

		private IGameStatus gameStatus;

		protected override IEnumerator Initialize_Internal()
		{
			gameStatus = (ViewInfo as LandingScreenViewInfo).GameStatus;
			gameStatus.Events.AddListener("landing", OnLanding);
			yield return null;
		}

		private void OnLanding()
		{
			// Unsubscribes first, so the rating appears at most once.
			gameStatus.Events.RemoveListener("landing", OnLanding);
			int score = gameStatus.Scoring.GetScore("landing");
			var feedback = landingFeedback.GetComponentInChildren<TextMeshProUGUI>();
			// Takes the first entry whose threshold the score reaches, so feedbacks must run from
			// highest threshold to lowest; with thresholds 90, 60 and 0, a score of 75 picks the
			// word for 60.
			feedback.text = feedbacks.FirstOrDefault(x => score >= x.score).word;
			landingFeedback.SetActive(true);
		}

		protected override void OnDestroy_Internal()
		{
			gameStatus.Events.RemoveListener("landing", OnLanding);
			base.OnDestroy_Internal();
		}
	}
}
