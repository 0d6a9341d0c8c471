/*
 * A component holding the player's current PlayerState, which PlayerState.Enter sets.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerStates
{
    public class PlayerStateMachine : MonoBehaviour
    {
        public PlayerState CurrentState { get; set; }
    }
}
