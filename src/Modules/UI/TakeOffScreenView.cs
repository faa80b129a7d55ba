/*
 * Guides the take-off using two game events. On "cantakeoff" it shows the pull prompt and triggers
 * its Pull animation. On "takeoff" it triggers Wait, hides the prompt and shows a word rating the
 * take-off score. Each handler unsubscribes itself, so each reaction happens at most once.
 */
namespace Modules.UI
{
	using System.Collections;
	using System.Linq;
	using TMPro;
	using UnityEngine;

	public class TakeOffScreenView : ScreenView, ITakeOffScreenView
	{
		[SerializeField]
		private GameObject takeoffFeedback;
		[SerializeField]
		private ActionFeedback[] feedbacks;
		[SerializeField]
		private GameObject titleGO;
		[SerializeField]
		private GameObject pullGO;
		[SerializeField]
		private GameObject ropeGO;
		[SerializeField]
		private GameObject pullMobileGO;

		private GameObject pull;
		private ITakeOffScreenViewInfo viewInfo;
		private Aircraft.Controllers.TakeOffController takeOffController;
		private float animTime;

		protected override IEnumerator Initialize_Internal()
		{
			viewInfo = (TakeOffScreenViewInfo) ViewInfo;
			viewInfo.GameStatus.Events.AddListener("takeoff", OnTakeOff);
			viewInfo.GameStatus.Events.AddListener("cantakeoff", OnCanTakeOff);
			pullMobileGO.SetActive(false);
			pullGO.SetActive(false);
			// The mobile pull prompt is the one used; the other prompt stays hidden.
			pull = pullMobileGO;

			yield return null;
		}

		private void OnTakeOff()
		{
			viewInfo.GameStatus.Events.RemoveListener("takeoff", OnTakeOff);
			pull.GetComponent<Animator>().SetTrigger("Wait");
			ShowFeedback(viewInfo.GameStatus.Scoring.GetScore("takeoff"));
		}

		private void OnCanTakeOff()
		{
			viewInfo.GameStatus.Events.RemoveListener("cantakeoff", OnCanTakeOff);
			pull.SetActive(true);
			pull.GetComponent<Animator>().SetTrigger("Pull");
		}

		private void ShowFeedback(int score)
		{
			pull.SetActive(false);
			var feedback = takeoffFeedback.GetComponentInChildren<TextMeshProUGUI>();
			// Takes the first entry the score reaches, so feedbacks must be ordered from highest
			// threshold to lowest.
			feedback.text = feedbacks.FirstOrDefault(x => score >= x.score).word;
			takeoffFeedback.SetActive(true);
		}

		protected override void OnDestroy_Internal()
		{
			viewInfo.GameStatus.Events.RemoveListener("takeoff", OnTakeOff);
			viewInfo.GameStatus.Events.RemoveListener("cantakeoff", OnCanTakeOff);
			base.OnDestroy_Internal();
		}

		[System.Serializable]
		public class ActionFeedback
		{
			public float score;
			public string word;
		}
	}
}
