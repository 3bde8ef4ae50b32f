/*
 * Ties a view model's lifecycle to its window in both directions. The model is activated when the
 * conductor is created. Closing the window deactivates the model with close set, and a
 * close-deactivation of the model closes the window. The window's Closing event asks an
 * IGuardClose model through CanClose; if the answer arrives later, the close is cancelled first
 * and repeated once the answer allows it. Three flags stop each direction from re-entering the
 * other.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Caliburn.Micro;
using FenviDor.Services.Fs;

// ReSharper disable once CheckNamespace
namespace FenviDor.View
{

    /// <summary>
    /// Works with the windows service manager to coordinate view model to window interaction.
    /// </summary>
    public partial class FsWindowManager
    {
        private class WindowConductor
        {
            /// <summary>
            /// Set while the window's Closed handler deactivates the model, so Deactivated does not
            /// try to close the window again.
            /// </summary>
            private bool _deactivatingFromView;
            /// <summary>
            /// Set while Deactivated closes the window, so Closed does not deactivate the model a
            /// second time.
            /// </summary>
            private bool _deactivateFromViewModel;
            /// <summary>
            /// Lets the next Closing call pass without asking the guard; it is reset either there
            /// or after the Close call.
            /// </summary>
            private bool _actuallyClosing;
            private readonly Window _view;
            private readonly object _model;

            public WindowConductor(object model, Window view)
            {
                _model = model;
                _view = view;

                // The model is activated immediately, before the window is shown.
                var activatable = model as IActivate;
                if (activatable != null)
                {
                    activatable.Activate();
                }

                // Close wiring happens only for IDeactivate models, and the guard only for
                // IGuardClose models; a model with neither is only activated.
                var deactivatable = model as IDeactivate;
                if (deactivatable != null)
                {
                    view.Closed += Closed;
                    deactivatable.Deactivated += Deactivated;
                }

                if (model is IGuardClose)
                {
                    view.Closing += Closing;
                }
            }

            /// <summary>
            /// Handlers are removed first, so this runs once per window even if events arrive
            /// again.
            /// </summary>
            private void Closed(object sender, EventArgs e)
            {
                _view.Closed -= Closed;
                _view.Closing -= Closing;

                var windowManipulator = _model as IWindowManipulator;
                if (windowManipulator != null)
                {
                    windowManipulator.OnWindowDestroyed(_view);
                }

                if (_deactivateFromViewModel)
                {
                    return;
                }

                // Safe cast: Closed is subscribed only when the model implements IDeactivate.
                var deactivatable = (IDeactivate)_model;
                _deactivatingFromView = true;

                try
                {
                    deactivatable.Deactivate(true);
                }
                catch (Exception ex)
                {
                    // A failing deactivation is logged instead of thrown, and the flag below is
                    // still reset.
                    LoggingService.Error("FenviDor.View.FsWindowManager.WindowConductor.Closed(Object, EventArgs) Failed", ex);
                }

                _deactivatingFromView = false;
            }

            /// <summary>
            /// A deactivation that does not close the screen leaves the window open.
            /// </summary>
            private void Deactivated(object sender, DeactivationEventArgs e)
            {
                if (!e.WasClosed)
                {
                    return;
                }

                ((IDeactivate)_model).Deactivated -= Deactivated;

                // When the window started the close, it is already closing, so nothing more is
                // done.
                if (_deactivatingFromView)
                {
                    return;
                }

                _deactivateFromViewModel = true;
                // _actuallyClosing makes the Closing handler skip the guard for this close, since
                // the model has already agreed to close.
                _actuallyClosing = true;
                _view.Close();
                _actuallyClosing = false;
                _deactivateFromViewModel = false;
            }

            private void Closing(object sender, CancelEventArgs e)
            {
                // A close already cancelled by another handler is left alone.
                if (e.Cancel)
                {
                    return;
                }

                var guard = (IGuardClose)_model;

                // A close started by this conductor after the guard agreed goes through, and the
                // flag is reset for later closes.
                if (_actuallyClosing)
                {
                    _actuallyClosing = false;
                    return;
                }

                var runningAsync = false;
                var shouldEnd = false;

                // If the callback and its UI-thread work finish before CanClose returns,
                // runningAsync is still false, so e.Cancel is set straight from the answer and
                // shouldEnd stops the method.
                guard.CanClose(canClose =>
                {
                    Execute.OnUIThread(() =>
                    {
                        // Late answer: the original close was already cancelled, so a true answer
                        // starts a new Close that passes through via _actuallyClosing, and a false
                        // answer leaves the window open.
                        if (runningAsync && canClose)
                        {
                            _actuallyClosing = true;
                            _view.Close();
                        }
                        else
                        {
                            e.Cancel = !canClose;
                        }

                        shouldEnd = true;
                    });
                });

                if (shouldEnd)
                {
                    return;
                }

                // No answer yet: cancel this close and mark the guard as async, so a later true
                // answer closes the window again.
                runningAsync = e.Cancel = true;
            }
        }
    }
}
