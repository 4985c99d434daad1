/*
 * Enters build mode. It turns off and clears build placement and drops any replay, then either
 * asks the loading screen for the dungeon scene or resets the loaded scene in place. Once the
 * scene is usable, it shows the post-tutorial EULA or clears the loading screen.
 */
using UnityEngine;

public class BuildModeState : IGameState
{
    public BuildModeState()
    { }

    public void OnStateBegin()
    {
		// Paired with the removal in OnStateEnd, so boost purchase responses reach the player only
		// while this state is active.
		if( GameManager.CurrentPlayer != null )
			ClientNet.OnPurchaseBoostResponseReceived += GameManager.CurrentPlayer.BoostDataChanged;
		if( GameManager.BuildManager != null )
		{
			GameManager.BuildManager.ToggleBuildMode( false );
			GameManager.BuildManager.ClearAll();
		}
		GameManager.Replay = null;

		LoadingScreen.ForceAutoLogin = false;

		// Returning here skips the EULA, replay dialog and dialog-closing steps for this call.
		if( Application.loadedLevelName != "BuildDungeon" )
		{
			// need to load scene first
			LoadingScreen.SetState( LoadingScreen.State.LoadingDungeon );
			return;
		}
		else
		{
			GameObject dungeonMeshGO = GameManager.DungeonMeshController != null ? GameManager.DungeonMeshController.gameObject : null;
			CreatureSpawnControllerBuild creatureSpawnController = ( CreatureSpawnControllerBuild )GameObject.FindObjectOfType( typeof( CreatureSpawnControllerBuild ) );
			JobController jobController = ( JobController )GameObject.FindObjectOfType( typeof( JobController ) );

			// Unity's overloaded null check also treats destroyed objects as null, so the scene is
			// loaded again if any of these three objects is gone.
			if( dungeonMeshGO == null || creatureSpawnController == null || jobController == null )
			{
				// need to reload scene
				LoadingScreen.SetState( LoadingScreen.State.LoadingDungeon );
				return;
			}
			else
			{
				// can just reset old scene
				GameManager.TurnManager.ClearAll();
				GameManager.JobManager.ClearAll();

                jobController.ClearAll();
                FloatingUIController.ClearAll();

				dungeonMeshGO.SendMessage( "Reinit", SendMessageOptions.DontRequireReceiver );
				creatureSpawnController.Reinit();

				if( MonoSingleton<BuildUIController>.Instance != null )
					BuildUIController.Reinit();
			}
		}

		if( PlayerPrefs.HasKey( "saw_eula" ) == false
			&& LoginController.UsePostFtueEula
			&& DkUtil.InMainTutorial == false )
		{
			LoadingScreen.SetState( LoadingScreen.State.PostFtueEula );
		}
		else
		{
			LoadingScreen.SetState( LoadingScreen.State.Null );
		}

		ReplayDialogWindow.TryShow();

		if( DialogWindow.IsShowing() )
			DialogWindow.Close();
    }

    public void OnStateEnd()
    {
        if( GameManager.CurrentPlayer != null )
            ClientNet.OnPurchaseBoostResponseReceived -= GameManager.CurrentPlayer.BoostDataChanged;
    }

    public void OnDisconnect()
    {
        // Goes to the title screen when there is no network controller, or during the main
        // tutorial unless the disconnect was an idle one. Otherwise a reconnecting LoginState
        // takes over.
        if( MonoSingleton<NetworkController>.Instance == null ||
            ( DkUtil.InMainTutorial == true && !MonoSingleton<NetworkController>.Instance.IsIdleDisconnect ) )
        {
            Application.LoadLevel( "TitleScreen" );
        }
        else
        {
            GameStateMachine.GameState = new LoginState( true );
        }
    }

    public void OnLoadStateView()
    { }
}
