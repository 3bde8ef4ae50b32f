using System;
namespace FenviDor.UndoRedo
{
    /// <summary>
    /// Event arguments for the UndoRedoSessionChanged event.
    /// </summary>
    public class UndoRedoSessionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public Reversible.UndoRedoSession OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public Reversible.UndoRedoSession NewValue { get; private set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoSessionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        public UndoRedoSessionChangedEventArgs(Reversible.UndoRedoSession oldValue, Reversible.UndoRedoSession newValue)
        {
            // Either value may be null; UndoRedoService passes null when no session is active.
            OldValue = oldValue;
            NewValue = newValue;
        }

        #endregion Constructors
    }
}
