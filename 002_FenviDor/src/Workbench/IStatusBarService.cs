using System.Threading;
using FenviDor.Asynchronous;

namespace FenviDor.Workbench
{
    /// <summary>
    /// The main window's status bar: progress of background work and the designer's cursor position.
    /// </summary>
    public interface IStatusBarService
    {
        IProgressMonitor CreateProgressMonitor(CancellationToken cancellationToken = default(CancellationToken));

        void SetCursorPostion(double x, double y);

        void ClearCursorPostion();
    }
}
