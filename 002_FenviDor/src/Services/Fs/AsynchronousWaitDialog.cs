using System;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Workbench;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the program's wait dialog.
    /// </summary>
    public static class AsynchronousWaitDialog
    {
        private static IAsynchronousWaitDialog Service
        {
            get { return IoC.Resolve<IAsynchronousWaitDialog>(); }
        }

        public static IProgressMonitor ShowWaitDialog(string titleName, bool allowCancel = false, bool topMost = false)
        {
            return Service.ShowWaitDialog(titleName, allowCancel, topMost);
        }

        public static void ShowWaitDialogForAsyncOperation(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false)
        {
            Service.ShowWaitDialogForAsyncOperation(titleName, asyncOperation, allowCancel);
        }
    }
}
