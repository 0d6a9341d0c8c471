/*
 * Menu state. Play starts loading sm.Level and hands over to LoadingState.
 */
using UnityEngine;

public class MainMenuState : AbstractGameState
{
    public MainMenuState(GameStateMachine sm) : base(sm) {
        Cursor.visible = true;
    }

    public override void Play()
    {
        LoadLevel();
        sm.CurrentState = new LoadingState(sm);
    }
}
