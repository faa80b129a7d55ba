using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI
{
	/// <summary>
	/// Letterbox bars at the top and bottom of the screen. Each bar is a filled image spanning the
	/// screen, so its fill amount is the share of the screen height it covers.
	/// </summary>
	public class CinematicBars : MonoBehaviour
	{
		[SerializeField] private Image topBar;
		[SerializeField] private Image bottomBar;

		private Tweener topTween;
		private Tweener bottomTween;

		/// <summary>
		/// Grows or shrinks both bars to targetSize (0 to 1 of the screen height) over time seconds,
		/// replacing any resize still running.
		/// </summary>
		public void Show(float targetSize, float time)
		{
			topTween?.Kill();
			bottomTween?.Kill();
			topTween = topBar.DOFillAmount(targetSize, time);
			bottomTween = bottomBar.DOFillAmount(targetSize, time);
		}

		public void Hide(float time)
		{
			Show(0f, time);
		}
	}
}
