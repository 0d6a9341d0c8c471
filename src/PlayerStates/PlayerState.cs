namespace Assets.Scripts.PlayerStates
{
    /// <summary>
    /// A state of the player; entering it makes it the machine's current state.
    /// </summary>
    public abstract class PlayerState
    {
        public void Enter(PlayerStateMachine machine)
        {
            machine.CurrentState = this;
        }
    }
}
