/*
 * Ambiance that only runs its own sky dome. Clone copies this asset and gives the copy its own
 * sky-dome instance, which Init initializes and OnDestroy destroys. Init must therefore run on a
 * clone, since the sky dome is set only by Clone.
 */
using System.Collections;
using UnityEngine;

namespace Modules.Ambiance
{
	public class FlyingAmbiance : BaseAmbiance
	{
		private GameLoop.IGameStatus GameStatus { get; set; }
		private Map.SkyDome.BaseSkyDome SkyDome { get; set; }
		
		[SerializeField]
		private Map.SkyDome.BaseSkyDome skyDomeConfiguration;

		public override BaseAmbiance Clone()
		{
			var ambiance = Instantiate(this);
			ambiance.SkyDome = Instantiate(skyDomeConfiguration);
			
			return ambiance;
		}

		public override IEnumerator Init(GameLoop.IGameStatus gameStatus)
		{
			GameStatus = gameStatus;
			
			yield return SkyDome.Init(gameStatus);
		}

		private void OnDestroy()
		{
			if (SkyDome)
			{
				Destroy(SkyDome);
				SkyDome = null;
			}
		}
	}
}
