using System;
using System.Collections.ObjectModel;

namespace FenviDor.Services
{
    /// <summary>
    /// A service which can be used to send message to
    /// the UI for notify users something wrong.
    /// </summary>
    public interface IErrorReportService
    {
        /// <summary>
        /// All the present errors.
        /// </summary>
        ObservableCollection<ErrorInfo> Errors { get; }

        /// <summary>
        /// Add a present error.
        /// </summary>
        /// <param name="item"></param>
        void AddError(ErrorInfo item);

        /// <summary>
        /// Remove all errors match the include-predicate condition.
        /// </summary>
        /// <param name="predicate">The predicate condition of error to be removed.</param>
        /// <returns>Return the count which true to remove.</returns>
        int RemoveErrors(Func<ErrorInfo, Boolean> predicate);

        /// <summary>
        /// Clears all errors.
        /// </summary>
        void ClearErrors();

        /// <summary>
        /// Disposing the returned object ends the muted period.
        /// </summary>
        IDisposable Mute { get; }
    }
}
