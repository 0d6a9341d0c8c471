/*
 * In-game state. Building it, and each of its transitions, resets AlertSystem. MainMenu loads the
 * menu scene, and Play reloads the level through LoadingState with the cursor hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PlayGameState : AbstractGameState
{
    public PlayGameState(GameStateMachine sm) : base(sm) {
        AlertSystem.Reset();
    }

    public override void MainMenu() {
        AlertSystem.Reset();
        LoadMainMenu();
        sm.CurrentState = new MainMenuState(sm);
    }

    public override void Play()
    {
        Cursor.visible = false;
        AlertSystem.Reset();
        LoadLevel();
        sm.CurrentState = new LoadingState(sm);
    }
}
