/*
 * Pairs a UI Graphic with two colors and sets it to the active or disabled tint by
 * interactability, doing nothing when no Graphic is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI
{
	[Serializable]
	public class AdjustableGraphic
	{
		[SerializeField] private Color activeColor = new Color(1f, 1f, 1f, 1f);
		[SerializeField] private Graphic adjustedGraphic;
		[SerializeField] private Color disabledColor = new Color(1f, 1f, 1f, 0.5f);

		public void AdjustColor(bool isInteractable)
		{
			if (!(adjustedGraphic == null))
			{
				adjustedGraphic.color = (isInteractable ? activeColor : disabledColor);
			}
		}
	}
}
