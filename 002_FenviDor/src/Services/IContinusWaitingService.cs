using System;
using Torvoto.Annotations;

namespace FenviDor.Services
{
    /// <summary>
    /// A service which shows a waiting dialog while
    /// a long running operation is in progress.
    /// </summary>
    public interface IContinusWaitingService
    {
        /// <summary>
        /// Disposing the returned handle closes the dialog.
        /// </summary>
        [NotNull]
        IDisposable ShowWaitingDialog([NotNull] string titleName);

        /// <summary>
        /// The operation is given the dialog handle and disposes it when the async work ends, which
        /// closes the dialog.
        /// </summary>
        void ShowWaitingDialogForAsyncOperation([NotNull] string titleName, [NotNull] Action<IDisposable> asyncOperation);
    }
}
