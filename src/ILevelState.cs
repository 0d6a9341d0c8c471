/// <summary>
/// What LevelStateMachine calls on its current state.
/// </summary>
public interface ILevelState
{
    void Pause();
    void Update();
}
