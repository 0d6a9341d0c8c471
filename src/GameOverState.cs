/*
 * Level state entered after the player dies. Every hook is empty, so Escape no longer pauses the
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverState : ILevelState
{
    LevelStateMachine sm;

    public GameOverState(LevelStateMachine sm)
    {
        this.sm = sm;
    }

    public void Pause()
    {
    }

    public void Options()
    {

    }

    public void Update()
    {
    }
}
