/*
 * Base for the game-level states driven by GameStateMachine. Each transition hook does nothing
 * unless a subclass overrides it, except Quit, which exits the application. The protected helpers
 * send scene loading through the machine's levelLoader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class AbstractGameState : IGameState
{
    protected GameStateMachine sm;


    public AbstractGameState(GameStateMachine sm)
    {
        this.sm = sm;
    }

    public virtual void MainMenu()
    {

    }

    public virtual void Options()
    {

    }

    public virtual void Pause()
    {
    }

    public virtual void Play()
    {
    }

    public virtual void Quit()
    {
        Application.Quit();
    }

    public virtual void Update()
    {
    }

    protected void LoadMainMenu()
    {
        sm.levelLoader.Load("MainMenu");
    }

    protected void LoadLevel()
    {
        // Loads whichever level the machine's Level property holds at the time of the call.
        sm.levelLoader.LoadLevel(sm.Level);
    }

    protected void FinishLoading()
    {
        sm.levelLoader.FinishLoading();
    }

}
