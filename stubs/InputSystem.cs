// Stand-in for Unity's Input System (UnityEngine.InputSystem): actions that the host presses and releases by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public readonly string name;
        bool inProgress;

        public InputAction(string name)
        {
            this.name = name;
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (!InputSystem.enabledActions.Contains(this))
            {
                InputSystem.enabledActions.Add(this);
            }
        }

        public void Disable()
        {
            Release();
            InputSystem.enabledActions.Remove(this);
        }

        // The host's press, or a change of value while pressed.
        public void Press(object value)
        {
            CallbackContext context = new CallbackContext { value = value };
            if (!inProgress)
            {
                inProgress = true;
                started?.Invoke(context);
            }
            performed?.Invoke(context);
        }

        public void Release()
        {
            if (inProgress)
            {
                inProgress = false;
                canceled?.Invoke(new CallbackContext());
            }
        }

        public struct CallbackContext
        {
            internal object value;

            public TValue ReadValue<TValue>() where TValue : struct
            {
                // A value of another type reads as default here, so pressing Move with 1f reads as
                // a zero Vector2, whereas Unity's ReadValue throws InvalidOperationException on
                // such a mismatch.
                return value is TValue read ? read : default;
            }
        }
    }

    public static class InputSystem
    {
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        public static List<InputAction> ListEnabledActions()
        {
            return new List<InputAction>(enabledActions);
        }
    }
}
