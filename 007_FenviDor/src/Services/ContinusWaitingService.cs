/*
 * Exposes the wait dialog through IContinusWaitingService. Both methods pass their arguments
 * unchanged to AsynchronousWaitDialog and add no logic of their own.
 */
using System;
using FenviDor.Progress;
using FenviDor.Project;
using FenviDor.Services.Fs;

namespace FenviDor.Services
{
    /// <summary>
    /// Forwards to AsynchronousWaitDialog; disposing the returned object closes the dialog.
    /// </summary>
    public class ContinusWaitingService : IContinusWaitingService
    {
        public IDisposable ShowWaitingDialog(string titleName)
        {
            return AsynchronousWaitDialog.ShowWaitDialog(titleName);
        }

        public void ShowWaitingDialogForAsyncOperation(string titleName, Action<IDisposable> asyncOperation)
        {
            AsynchronousWaitDialog.ShowWaitDialogForAsyncOperation(titleName, asyncOperation);
        }
    }
}
