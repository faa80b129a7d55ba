using System;
using System.Collections;
using Modules.UI;
using UnityEngine;

namespace Core.Interface
{
	/// <summary>
	/// Visual half of a screen: the prefab's root component, with its animated intro and outro.
	/// </summary>
	public interface IScreenView
	{
		event Action onBack;

		EScreen ScreenType { get; set; }
		GameObject Visual { get; }

		IEnumerator Init(IScreenViewInfo viewInfo);
		IEnumerator Intro(string trigger = "Intro");
		IEnumerator Outro(string trigger = "Outro");
		IEnumerator SkipIntro(string stateName = "Intro");
		void Back();
		void OnHide();
		void OnHidden();
		void OnLoaded();
		void OnReveal();
		void OnRevealed();
	}
}
