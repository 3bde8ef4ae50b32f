/*
 * Defines a drag-style placement transaction as a small state machine. Start moves it into the
 * started state, then any number of Move calls may follow, then one Commit or Abort ends it. The
 * public methods guard the order with one flag and forward to abstract hooks that subclasses
 * implement. After Commit or Abort the same instance can be started again.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using Gestures;

namespace PlacementTransactions
{
    abstract class PlacementTransaction : IDragGesture
    {
        #region IDragGesture members

        /// <inheritdoc/>
        public abstract int CurrentIndex { get; }

        /// <inheritdoc/>
        public abstract Point PointAt(int index);
        #endregion

        #region Abstract members
        protected abstract void OnStart(int index);

        protected abstract void OnMove(Vector offset);

        protected abstract void OnCommit();

        protected abstract void OnAbort();
        #endregion
        #region Start()
        /// <summary>
        /// Set only after OnStart returns and cleared only after OnCommit or OnAbort return.
        /// </summary>
        bool started;

        /// <summary>
        /// Starts the operation at the specified index.
        /// </summary>
        /// <param name="stepNumber">Start index.</param>
        public void Start(int stepNumber)
        {
            // A second Start without Commit or Abort is rejected.
            if (started)
                throw new InvalidOperationException("already started yet.");
            // Hook runs before the flag is set, so if OnStart throws the transaction stays
            // unstarted and Start may be retried.
            this.OnStart(stepNumber);
            started = true;
        }
        #endregion

        #region Move()
        /// <summary>
        /// Notifies the operation of a movement by the specified offset.
        /// </summary>
        /// <param name="offset"></param>
        public void Move(Vector offset)
        {
            // Move before Start, or after Commit or Abort, is rejected.
            if (!this.started)
                throw new InvalidOperationException("not started yet.");
            this.OnMove(offset);
        }

        #endregion

        #region Commit()
        /// <summary>
        /// Commits the operation.
        /// </summary>
        public void Commit()
        {
            if (!this.started)
                throw new InvalidOperationException("not started yet.");
            // If OnCommit throws, started stays true, so the transaction can still be aborted.
            this.OnCommit();
            started = false;
        }
        #endregion

        #region Abort()
        /// <summary>
        /// Aborts the operation.
        /// </summary>
        public void Abort()
        {
            if (!this.started)
                throw new InvalidOperationException("not started yet.");
            // If OnAbort throws, started stays true and Start remains blocked.
            this.OnAbort();
            started = false;
        }
        #endregion

        #region Constructor
        protected PlacementTransaction()
        {
        }

        #endregion
    }
}
