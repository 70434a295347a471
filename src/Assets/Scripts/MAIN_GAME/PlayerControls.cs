/*
 * Bundles the player's six input actions so they switch on and off together. Enable and Disable
 * walk actions, which builds a fresh array on each read from the current values of the six fields.
 * An action added to PlayerActions therefore takes part only once it is listed there too.
 */
using UnityEngine.InputSystem;

// The player's input actions, as the Input System would generate them from the project's input actions.
public class PlayerControls
{
    public PlayerActions Player = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Move = new InputAction("Move");
        public InputAction Jump = new InputAction("Jump");
        public InputAction SuperDash = new InputAction("SuperDash");
        public InputAction B = new InputAction("B");
        public InputAction StartEntrer = new InputAction("StartEntrer");
        public InputAction R3T = new InputAction("R3T");

        public InputAction[] actions
        {
            get { return new[] { Move, Jump, SuperDash, B, StartEntrer, R3T }; }
        }
    }

    public void Enable()
    {
        foreach (InputAction action in Player.actions)
        {
            action.Enable();
        }
    }

    public void Disable()
    {
        foreach (InputAction action in Player.actions)
        {
            action.Disable();
        }
    }
}
