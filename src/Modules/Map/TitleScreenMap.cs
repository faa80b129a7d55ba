/*
 * Drives the title screen scene. It starts clouds around the moving camera, sets the sky material
 * offset and plays a looping wind sound. It moves the camera forward every frame and stops the
 * wind when destroyed.
 */
using System;
using Core.DataTypes.Id;
using Modules.Map.Clouds;
using Modules.Sound;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Modules.Map
{
	public class TitleScreenMap : MonoBehaviour
	{
		[SerializeField] private CloudGenerator cloudGenerator;

		[SerializeField] private Transform camera;

		[SerializeField] private float cameraSpeed;

		[SerializeField] private Material skyDome;

		[SerializeField] private float skyColor;

		private void Awake()
		{
			if (cloudGenerator)
			{
				cloudGenerator.Init(() => camera.position);
				cloudGenerator.enabled = true;
			}

			skyDome.mainTextureOffset = new Vector2(skyColor, 0f);

			GameEngine.Module<ISoundModule>().PlaySound(new SoundId("windloop"));
		}

		private void Update()
		{
			// Scaled by deltaTime, so the speed is in units per second along the camera's own z
			// axis.
			camera.Translate(new Vector3(0, 0, cameraSpeed * Time.deltaTime));
		}
		
		private void OnDestroy()
		{
			GameEngine.Module<ISoundModule>().StopSoundGroup(new SoundId("windloop"));
		}
    }
}
