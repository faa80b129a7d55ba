/*
 * Take-off ambiance. Clone gives the copy its own sky dome. Init spawns a light, switches the
 * camera to the mobile post-process profile and initializes the sky dome. It then starts a
 * coroutine that sets light color, light intensity and ambient light each frame from curves over
 * map progress. The coroutine ends when the map state becomes Complete. OnDestroy destroys the sky
 * dome and the light and stops the coroutine.
 */
using System.Collections;
using Modules.Map;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Modules.Map.SkyDome;

namespace Modules.Ambiance
{
	public class TakeOffAmbiance : BaseAmbiance
	{
		private GameLoop.IGameStatus GameStatus { get; set; }
		private BaseSkyDome SkyDome { get; set; }
		
		private Light light;
		private Coroutine updaterCoroutine;
		
		[SerializeField]
		private BaseSkyDome skyDomeConfiguration;
		[SerializeField]
		private GameObject lightPrefab;
		[SerializeField]
		private Gradient lightColor;
		[SerializeField]
		private Gradient ambientColor;
		[SerializeField]
		private AnimationCurve lightIntensity;
		[SerializeField]
		private PostProcessProfile profile;
		[SerializeField]
		private PostProcessProfile mobileProfile;

		public override BaseAmbiance Clone()
		{
			var ambiance = Instantiate(this);
			ambiance.SkyDome = Instantiate(skyDomeConfiguration);

			return ambiance;
		}

		public override IEnumerator Init(GameLoop.IGameStatus gameStatus)
		{
			GameStatus = gameStatus;
			light = Instantiate(lightPrefab).GetComponent<Light>();
			GameStatus.Camera.ChangeProfile(mobileProfile);
			
			yield return SkyDome.Init(gameStatus);
			
			// Started only after the sky dome has finished initializing.
			updaterCoroutine = GameEngine.CoroutineRunner.Invoke(Updater());
		}

		private void OnDestroy()
		{
			if (SkyDome)
			{
				Destroy(SkyDome);
				SkyDome = null;
			}

			if (light)
			{
				Destroy(light.gameObject);
			}

			// Without this the coroutine could keep running after the light is destroyed.
			if (updaterCoroutine != null)
			{
				GameEngine.CoroutineStopper.Invoke(updaterCoroutine);
			}
		}

		private IEnumerator Updater()
		{
			while (GameStatus.MapState != EMapState.Complete)
			{
				OnUpdate();
				yield return null;
			}
		}
		
		private void OnUpdate()
		{
			light.color = lightColor.Evaluate(GameStatus.MapPercent);
			light.intensity = lightIntensity.Evaluate(GameStatus.MapPercent);
			RenderSettings.ambientLight = ambientColor.Evaluate(GameStatus.MapPercent);
		}
	}
}
