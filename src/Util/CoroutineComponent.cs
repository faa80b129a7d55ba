using UnityEngine;

namespace Util
{
	/// <summary>
	/// Runs coroutines for code that is not a MonoBehaviour. Created on first use on its own
	/// object, which survives scene loads.
	/// </summary>
	public class CoroutineComponent : MonoBehaviour
	{
		private static CoroutineComponent instance;

		public static CoroutineComponent Instance
		{
			get
			{
				// A destroyed instance compares equal to null, so a new one is made.
				if (instance == null)
				{
					var go = new GameObject(nameof(CoroutineComponent));
					DontDestroyOnLoad(go);
					instance = go.AddComponent<CoroutineComponent>();
				}
				return instance;
			}
		}

		/// <summary>
		/// Runners bound to an instance that was since destroyed start on the current one.
		/// </summary>
		public new Coroutine StartCoroutine(System.Collections.IEnumerator routine)
		{
			return ((MonoBehaviour)Instance).StartCoroutine(routine);
		}

		public new void StopCoroutine(Coroutine routine)
		{
			((MonoBehaviour)Instance).StopCoroutine(routine);
		}
	}
}
