using System;
using Core.Interface;

namespace Modules.UI
{
	/// <summary>
	/// Settings screen; its buttons raise these events for the controller.
	/// </summary>
	public interface ISettingsScreenView : IScreenView
	{
		event Action OnClose;
		event Action OnShowTutorial;
		event Action OnShowTOU;
		event Action OnShowPrivacyPolicy;
	}

	public interface ISettingsScreenController : IScreenController
	{
	}
}
