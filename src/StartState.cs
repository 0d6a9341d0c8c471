/*
 * Boot state. Its Update calls MainMenu at once, which finishes the initial load and switches to
 * MainMenuState.
 */
using UnityEngine;

public class StartState : AbstractGameState
{

    public StartState(GameStateMachine sm) : base(sm) {
        Cursor.visible = false;
    }

    public override void MainMenu() {
        FinishLoading();
        sm.CurrentState = new MainMenuState(sm);
    }

    public override void Update()
    {
        MainMenu();
    }
}
