public class GameSettingsWindowController : FullScreenUIWindow
{
	private void OnCloseButtonClicked()
	{
		// do NOT update the build window when we're not in build mode
		if (DkUtil.IsCurrentGameState<BuildModeState>())
		{
			// clear all back key callbacks, GameSettings is a top-level menu, clear the stack for players in-game
			BackKeyController.ClearCallbacks();
			MenuUIController.HideGameSettingsMenu();
		}
	}
}
