/// <summary>
/// What the NPC state machines call on their current state.
/// </summary>
public interface IAIState
{
    void Update();
    void PlayerDied();
}
