using System;
using System.Threading;

namespace FenviDor.Asynchronous
{
    /// <summary>
    /// Receives the progress of a long operation (shown by the wait dialog) and carries its
    /// cancellation. A part of the work reports through a sub task: its progress from 0 to 1 moves
    /// the parent by workAmount of the parent's own 0 to 1.
    /// </summary>
    public interface IProgressMonitor : IDisposable
    {
        /// <summary>
        /// The text shown for the step under way.
        /// </summary>
        string TaskName { get; set; }

        /// <summary>
        /// From 0 (nothing done) to 1 (all done).
        /// </summary>
        double Progress { get; set; }

        CancellationToken CancellationToken { get; }

        /// <summary>
        /// A monitor for a part of the work; disposing it counts that part as done.
        /// </summary>
        IProgressMonitor CreateSubTask(double workAmount = 1);
    }
}
