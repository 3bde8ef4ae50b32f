using System.Collections.Generic;

namespace FenviDor.Workbench
{
    /// <summary>
    /// The error list pad that shows the errors of a check or build.
    /// </summary>
    public interface IErrorPad
    {
        bool HasErrors { get; }

        void BringToFront();

        void AddError(ErrorItem error);

        void ClearErrors();

        /// <summary>
        /// Replaces the shown errors with these.
        /// </summary>
        void ResetErrors(List<ErrorItem> errorList);
    }
}
