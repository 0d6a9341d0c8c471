/*
 * State while a level loads. Play finishes the load and moves to PlayGameState.
 */
using UnityEngine;

public class LoadingState : AbstractGameState
{

    public LoadingState(GameStateMachine sm) : base(sm)
    {
       Cursor.visible = true;
    }

    public override void Play()
    {
        FinishLoading();
        sm.CurrentState = new PlayGameState(sm);
    }
}
