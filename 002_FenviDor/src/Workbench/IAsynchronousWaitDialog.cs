using System;
using FenviDor.Asynchronous;

namespace FenviDor.Workbench
{
    /// <summary>
    /// The wait dialog shown while a long operation runs; the operation reports through the
    /// progress monitor it is given.
    /// </summary>
    public interface IAsynchronousWaitDialog
    {
        /// <summary>
        /// Shows the dialog until the returned monitor is disposed.
        /// </summary>
        IProgressMonitor ShowWaitDialog(string titleName, bool allowCancel = false, bool topMost = false);

        /// <summary>
        /// Shows the dialog and starts the operation with its monitor; the operation disposes the
        /// monitor when it ends, which closes the dialog.
        /// </summary>
        void ShowWaitDialogForAsyncOperation(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false);

        /// <summary>
        /// As ShowWaitDialogForAsyncOperation, and hands back the dialog's monitor so the caller can
        /// close it.
        /// </summary>
        IProgressMonitor ShowWaitDialogForAsyncOperation2(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false);

        /// <summary>
        /// The number of wait dialogs open now (030's memory clean-up waits until there is none).
        /// </summary>
        int ShowDialogCount();
    }
}
