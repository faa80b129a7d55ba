using System;
using UnityEngine;

namespace Core.Interface
{
	/// <summary>
	/// A module the engine registers by interface type, initializes in order and disposes at the end.
	/// </summary>
	public interface IBaseModule : IDisposable
	{
		Coroutine Initialize();
	}
}
