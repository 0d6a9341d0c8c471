/*
 * Normal level state. Escape or Pause freezes time, shows the pause menu and switches to
 * PausedState.
 */
using UnityEngine;


public class RunningState : ILevelState {
    LevelStateMachine sm;

    public RunningState(LevelStateMachine sm)
    {
        this.sm = sm;
    }

    public void Pause()
    {
        // With time scale 0, Time.deltaTime becomes 0, so gameplay that uses scaled time stops.
        Time.timeScale = 0f;
        sm.pauseMenu.SetActive(true);
        sm.CurrentState = new PausedState(sm);
    }

    public void Options()
    {

    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }
}
