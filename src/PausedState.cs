/*
 * Paused level state. Escape or Pause restores time scale 1, hides the pause menu and returns to
 * RunningState, the reverse of RunningState.Pause.
 */
using UnityEngine;

public class PausedState : ILevelState {
    LevelStateMachine sm;

    public PausedState(LevelStateMachine sm)
    {
        this.sm = sm;
    }

    public void Pause()
    {
        Time.timeScale = 1f;
        sm.pauseMenu.SetActive(false);
        sm.CurrentState = new RunningState(sm);
    }

    public void Options() {

    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }
}
