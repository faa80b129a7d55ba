/*
 * Contract for scene ambiances: Clone makes a usable copy and Init sets it up.
 */
using System.Collections;
using UnityEngine;

namespace Modules.Ambiance
{
	public abstract class BaseAmbiance : ScriptableObject
	{
		public abstract BaseAmbiance Clone();
		public abstract IEnumerator Init(GameLoop.IGameStatus gameStatus);
	}
}
