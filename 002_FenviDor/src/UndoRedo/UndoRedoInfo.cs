using System.ComponentModel;

namespace FenviDor.UndoRedo
{
    /// <summary>
    /// One row of the redo history. Index is zero-based and the session receives Index + 1, so the
    /// row at Index 2 passes 3.
    /// </summary>
    public class RedoInfo : UndoRedoInfo
    {
        /// <summary>
        /// Redo methord.
        /// </summary>
        public void Redo()
        {
            // ReSharper disable once PossibleNullReferenceException
            if (UndoRedoService.CurrentSession != null)
                UndoRedoService.CurrentSession.Redo(Index + 1);
        }
    }

    /// <summary>
    /// One row of the undo history. Index is zero-based and the session receives Index + 1, so the
    /// first row passes 1.
    /// </summary>
    public class UndoInfo : UndoRedoInfo
    {
        /// <summary>
        /// Undo method.
        /// </summary>
        public void Undo()
        {
            // ReSharper disable once PossibleNullReferenceException
            if (UndoRedoService.CurrentSession != null)
                UndoRedoService.CurrentSession.Undo(Index + 1);
        }
    }
    /// <summary>
    /// The info class for undo and redo.
    /// </summary>
    public class UndoRedoInfo : INotifyPropertyChanged
    {
        private string _text;
        private int _index;

        /// <summary>
        /// Gets or sets the text of undo/redo history entry..
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return _text; }
            set
            {
                // PropertyChanged is raised even when the value is unchanged.
                _text = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Gets or sets the index of the history entry.
        /// </summary>
        /// <value>The index.</value>
        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Does nothing when there are no subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
