using System;
using System.Threading;
using FenviDor.Asynchronous;

namespace FenviDor.Progress
{
    /// <summary>
    /// The progress (0 to 1) of a task and of its sub-tasks: a sub-task's progress counts for its work amount
    /// in its parent's, and in full once it is disposed. Cancelling cancels the task and all its sub-tasks.
    /// </summary>
    public sealed class ProgressMonitor : IProgressMonitor
    {
        private readonly ProgressMonitor _parent;

        private readonly double _workAmount;

        private readonly CancellationTokenSource _cancellation;

        private string _taskName;

        private double _ownProgress;

        private double _subTaskProgress;

        private double _reported;

        public ProgressMonitor()
        {
            _cancellation = new CancellationTokenSource();
        }

        private ProgressMonitor(ProgressMonitor parent, double workAmount)
        {
            _parent = parent;
            _workAmount = workAmount;
            _cancellation = parent._cancellation;
        }

        /// <summary>
        /// Raised when the task name or the progress changed, here or in a sub-task.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Raised when the task is disposed: its work is over.
        /// </summary>
        public event EventHandler Disposed;

        public string TaskName
        {
            get { return _taskName; }
            set
            {
                _taskName = value;
                OnChanged();
            }
        }

        public double Progress
        {
            get { return Math.Min(1, _ownProgress + _subTaskProgress); }
            set
            {
                _ownProgress = value;
                OnChanged();
            }
        }

        public CancellationToken CancellationToken
        {
            get { return _cancellation.Token; }
        }

        public void Cancel()
        {
            _cancellation.Cancel();
        }

        public IProgressMonitor CreateSubTask(double workAmount = 1)
        {
            return new ProgressMonitor(this, workAmount);
        }

        private void OnChanged()
        {
            if (_parent != null)
            {
                var progress = Progress;
                _parent._subTaskProgress += (progress - _reported) * _workAmount;
                _reported = progress;
                _parent.OnChanged();
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            if (_parent != null && Progress < 1)
            {
                Progress = 1;
            }
            Disposed?.Invoke(this, EventArgs.Empty);
        }
    }
}
