namespace DragOperations
{
    using System;
    using System.Windows;

    using ICSharpCode.WpfDesign;

    using IndexedPointOperations;

    /// <summary>
    /// Enforces the order Start, then any number of Resize calls, then exactly one Commit or Abort;
    /// breaking that order throws InvalidOperationException.
    /// </summary>
    internal abstract class DragOperation : IIndexedResizeOperation
    {
        /// <summary>
        /// True only between a successful Start and the following Commit or Abort.
        /// </summary>
        private bool isPlacementServiceStarted;

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <returns></returns>
        public abstract int GetIndex();

        /// <summary>
        /// Gets the point.
        /// </summary>
        /// <param name="operationType">Type of the operation.</param>
        /// <returns></returns>
        public abstract Point GetPoint(int operationType);

        /// <summary>
        /// Sets the start point.
        /// </summary>
        protected abstract void SetStartPoint(int operationType);

        /// <summary>
        /// Do movement for specific points.
        /// </summary>
        protected abstract void ApplyMove(Vector mouseOffsetInDocument);

        /// <summary>
        /// Commits the real move.
        /// </summary>
        protected abstract void OnCommit();

        /// <summary>
        /// Restore originality.
        /// </summary>
        protected abstract void OnAbort();

        #region imp IIndexedResizeOperation

        /// <summary>
        /// Starts the updating.
        /// </summary>
        /// <param name="operationType">Type of the operation.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Start(
            int operationType)
        {
            if (this.isPlacementServiceStarted)
                throw new InvalidOperationException("already started yet.");

            // The flag is set only after SetStartPoint returns, so if it throws, the operation
            // stays unstarted and Start can be called again.
            this.SetStartPoint(operationType);

            this.isPlacementServiceStarted = true;
        }

        /// <summary>
        /// Updates the placement by offset.
        /// </summary>
        /// <param name="mouseOffsetInDocument">The mouse offset in document.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Resize(
            Vector mouseOffsetInDocument)
        {
            if (!this.isPlacementServiceStarted)
                throw new InvalidOperationException("not started yet.");

            // The offset is passed as it stands to ApplyMove.
            this.ApplyMove(mouseOffsetInDocument);
        }

        /// <summary>
        /// Commits the placement.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Commit()
        {
            if (!this.isPlacementServiceStarted)
                throw new InvalidOperationException("not started yet.");

            // If OnCommit throws, the flag stays set, so a later Abort can still run OnAbort.
            this.OnCommit();

            this.isPlacementServiceStarted = false;
        }

        /// <summary>
        /// Aborts this instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Abort()
        {
            // Abort before Start throws instead of silently doing nothing.
            if (this.isPlacementServiceStarted)
                this.OnAbort();
            else
                throw new InvalidOperationException("not started yet.");

            // Cleared only after OnAbort returns normally.
            this.isPlacementServiceStarted = false;
        }

        #endregion
    }
}
