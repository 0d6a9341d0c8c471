/*
 * Holds the level's current ILevelState, starting in RunningState, and forwards Update and Pause
 * to it. It switches to GameOverState on the static player-death event. States replace themselves
 * by assigning CurrentState.
 */
using UnityEngine;

public class LevelStateMachine : MonoBehaviour
{
    public ILevelState CurrentState
    {
        // States can set CurrentState but cannot read it.
        private get;
        set;
    }

    public GameObject pauseMenu;

    void Start()
    {
        CurrentState = new RunningState(this);
        StatTracking.PlayerDeath += PlayerDied;
    }

    void OnDestroy()
    {
        StatTracking.PlayerDeath -= PlayerDied;
    }

    void PlayerDied()
    {
        CurrentState = new GameOverState(this);
    }

    void Update()
    {
        CurrentState.Update();
    }

    public void Pause()
    {
        CurrentState.Pause();
    }

    public void Options()
    {

    }
}
