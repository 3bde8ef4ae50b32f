/*
 * Tracks the current project's state number and raises CurrentStateChanged when SetCurrentState
 * changes it. The getter reads the state straight from the current project, or returns -1 when no
 * project is open. The private currentState field only holds the previous value for the setter's
 * comparison. GetCurrentState and GetStateItems expose the value and the 256 state names as static
 * methods marked as services.
 */
using System;
using Torvoto.Core;

namespace FenviDor.Project
{
    public class StateChangedEventArgs : ValueChangedEventArgs<int>
    {
        public StateChangedEventArgs(int oldValue, int newValue)
            : base(oldValue, newValue)
        {

        }
    }

    public static class StateService
    {
        /// <summary>
        /// Indicates that current state can not be used.
        /// </summary>
        public const int InvalidStateValue = -1;

        /// <summary>
        /// Current state of the project.
        /// </summary>
        public static int CurrentState
        {
            get
            {
                if (FsProjectService.CurrentProject == null)
                {
                    return InvalidStateValue;
                }

                return FsProjectService.CurrentProject.CurrentState;
            }
            private set
            {
                if (value != currentState)
                {
                    OnCurrentStateChanged(currentState, value);
                }
                currentState = value;
            }
        }

        public static event EventHandler<StateChangedEventArgs> CurrentStateChanged;

        private static void OnCurrentStateChanged(int oldValue, int newValue)
        {
            if (CurrentStateChanged != null)
            {
                CurrentStateChanged(null, new StateChangedEventArgs(oldValue, newValue));
            }
        }

        /// <summary>
        /// Set current state.
        /// </summary>
        /// <param name="state"></param>
        public static void SetCurrentState(int state)
        {
            // Without an open project the call is ignored and no event fires.
            if (FsProjectService.CurrentProject != null)
            {
                // The project's old state is captured first so the setter compares against it; for
                // example, old 2 and new 5 raise the event with 2 and 5, while setting 5 again
                // raises nothing.
                currentState = FsProjectService.CurrentProject.CurrentState;
                FsProjectService.CurrentProject.CurrentState = state;
                CurrentState = state;
            }
        }

        /// <summary>
        /// Get current state.
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentState")]
        public static int GetCurrentState()
        {
            return CurrentState;
        }

        /// <summary>
        /// Get state items.
        /// </summary>
        /// <returns></returns>
        [Service("GetStateItems")]
        public static StateItems GetStateItems()
        {
            return StateItems.Fetch();
        }

        private static int currentState;
    }
}
