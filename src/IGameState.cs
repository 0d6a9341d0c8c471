/// <summary>
/// What GameStateMachine calls on its current state.
/// </summary>
public interface IGameState
{
    void MainMenu();
    void Play();
    void Quit();
    void Update();
}
