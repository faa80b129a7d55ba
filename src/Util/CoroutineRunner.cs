using System.Collections;
using UnityEngine;

namespace Util
{
	/// <summary>
	/// Starts a coroutine on some host, e.g. CoroutineComponent.Instance.StartCoroutine.
	/// </summary>
	public delegate Coroutine CoroutineRunner(IEnumerator routine);

	/// <summary>
	/// Stops a coroutine started by the matching CoroutineRunner.
	/// </summary>
	public delegate void CoroutineStopper(Coroutine routine);
}
