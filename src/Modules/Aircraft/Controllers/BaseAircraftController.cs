/*
 * ScriptableObject base for flight-phase controllers. Init stores the game status that subclasses
 * read; the other hooks are empty defaults.
 */
using System.Collections;
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Aircraft.Controllers
{
	public abstract class BaseAircraftController : ScriptableObject
	{
		protected IGameStatus GameStatus { get; private set; }
		
		public virtual void Init(IGameStatus gameStatus)
		{
			GameStatus = gameStatus;
		}

		public virtual IEnumerator InitAsync()
		{
			yield break;
		}

		public virtual void Update()
		{
			
		}

		public virtual void FixedUpdate()
		{
			
		}


		protected class Smoother
		{
			/// <summary>
			/// Moves toward current plus inputForce times maxForce, clamped to plus or minus half
			/// of range, using SmoothDamp over one second. For example, range 10, current 4 and
			/// force 2 give a target of 5, not 6.
			/// </summary>
			public float Smooth(float range, float inputForce, float maxForce)
			{
				var min = range * -.5f;
				var max = range * .5f;
				var force = inputForce * maxForce;
		
				currentValue = Mathf.SmoothDamp(currentValue, Mathf.Clamp(currentValue + force, min, max), ref dampVelocity, 1f);

				return currentValue;
			}

			private float currentValue;
			private float dampVelocity;
		}
	}
}
