/*
 * A player state with one shared instance and no behaviour beyond PlayerState.Enter.
 */
namespace Assets.Scripts.PlayerStates
{
    public class BlinkState : PlayerState
    {
        public static readonly BlinkState Instance = new BlinkState();
    }
}
