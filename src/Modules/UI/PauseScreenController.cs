/*
 * Controller for the pause screen that keeps its view as IPauseScreenView, adds no behaviour and
 * ignores back presses.
 */
using System.Collections;
using Core;
using Core.Interface;
using UnityEngine;

namespace Modules.UI
{
	public class PauseScreenController : ScreenController, IPauseScreenController
	{
		private IPauseScreenView screen;

		protected override IEnumerator Initialize_Internal()
		{
			screen = view as IPauseScreenView;
			yield break;
		}

		protected override void OnBack()
		{
			// Don't do anything, Don't go back
		}
	}
}
