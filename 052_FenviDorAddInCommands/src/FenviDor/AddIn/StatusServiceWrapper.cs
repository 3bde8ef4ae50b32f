/*
 * Adapts the static StateService to the IStatusService instance interface. A state change from the
 * service is raised again as CurrentStatusChanged and as a property change of CurrentStatusId.
 * Setting CurrentStatusId writes through to StateService, and reading it always reads from
 * StateService.
 */
using System;
using System.Linq.Expressions;
using Torvoto.Model;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace FenviDor.AddIn
{
    internal class StatusServiceWrapper : PropertyChangedBase, IStatusService
    {
        public StatusServiceWrapper()
        {
            StateService.CurrentStateChanged += StateServiceCurrentStateChanged;
        }

        private void StateServiceCurrentStateChanged(
            object sender,
            StateChangedEventArgs e)
        {
            // Passes the service's old and new values on unchanged, then notifies so that bindings
            // reread CurrentStatusId from StateService.
            OnCurrentStatusChanged(new StatusChangedEventArgs(e.OldValue, e.NewValue));
            NotifyOfPropertyChange(() => CurrentStatusId);
        }

        public int CurrentStatusId
        {
            get => StateService.CurrentState;
            set
            {
                // Assigning the value that is already current does nothing: no state change and no
                // notification.
                if (CurrentStatusId == value)
                {
                    return;
                }

                StateService.SetCurrentState(value);
                NotifyOfPropertyChange(() => CurrentStatusId);
            }
        }

        public event EventHandler<StatusChangedEventArgs> CurrentStatusChanged;

        private void OnCurrentStatusChanged(StatusChangedEventArgs e)
        {
            CurrentStatusChanged?.Invoke(this, e);
        }
    }
}
