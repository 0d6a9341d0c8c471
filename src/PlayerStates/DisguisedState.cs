/*
 * A player state with one shared instance and no behaviour beyond PlayerState.Enter.
 */
namespace Assets.Scripts.PlayerStates
{
    public class DisguisedState : PlayerState
    {
        public static readonly DisguisedState Instance = new DisguisedState();
    }
}
