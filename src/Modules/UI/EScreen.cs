namespace Modules.UI
{
	/// <summary>
	/// One value per screen; UIModuleConfig maps each to its ScreenConfig. Assets name the values.
	/// </summary>
	public enum EScreen
	{
		SceneTransitionScreenView,
		TitleScreenView,
		HowToPlayScreen,
		SettingsScreen,
		LoadingScreenView,
		PauseScreenView,
		TakeOffScreenView,
		FlyingHudScreenView,
		LandingScreenView,
		ResultsScreenView,
		CinematicBarsScreenView,
		BlindingCloudScreenView,
		SprintZeroScreenView,
	}
}
