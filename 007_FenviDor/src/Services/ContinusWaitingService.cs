using System;
using FenviDor.Progress;
using FenviDor.Project;

namespace FenviDor.Services
{
    /// <summary>
    /// Forwards to AsynchronousWaitingWindow; disposing the returned object closes the dialog.
    /// </summary>
    public class ContinusWaitingService : IContinusWaitingService
    {
        public IDisposable ShowWaitingDialog(string titleName)
        {
            return AsynchronousWaitingWindow.ShowWaitingDialog(titleName);
        }

        /// <summary>
        /// The operation is handed the dialog handle so it can close the dialog when it finishes.
        /// </summary>
        public void ShowWaitingDialogForAsyncOperation(string titleName, Action<IDisposable> asyncOperation)
        {
            AsynchronousWaitingWindow.ShowWaitDialogForAsyncOperation(titleName, asyncOperation);
        }
    }
}
