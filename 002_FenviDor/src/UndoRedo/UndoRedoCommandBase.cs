using Torvoto.Annotations;
using Reversible;
using System;
using System.Windows.Input;
namespace FenviDor.UndoRedo
{
    /// <summary>
    /// The base undo redo command.
    /// </summary>
    public abstract class UndoRedoCommandBase : ICommand
    {
        #region Properties

        /// <summary>
        /// Gets the undo redo session.
        /// </summary>
        /// <value>The undo redo session.</value>
        [NotNull]
        protected UndoRedoSession UndoRedoSession { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoCommandBase"/> class.
        /// </summary>
        /// <param name="undoRedoSession">The undo redo session.</param>
        protected UndoRedoCommandBase([NotNull] UndoRedoSession undoRedoSession)
        {
            // Enforces the NotNull contract at run time, because the subscription below would
            // otherwise throw NullReferenceException.
            if (undoRedoSession == null)
            {
                throw new ArgumentNullException("undoRedoSession");
            }

            UndoRedoSession = undoRedoSession;
            // The session's event holds a reference to this command, so the command stays
            // reachable as long as the session does.
            UndoRedoSession.HistoryChanged += UndoRedoSessionHistoryChanged;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter used when executing the command.</param>
        public abstract void Execute(object parameter);

        /// <summary>
        /// Determines if the command can execute.
        /// </summary>
        /// <returns>
        /// True if the command can execute.
        /// </returns>
        /// <param name="parameter">The parameter used when determining if the command can execute.</param>
        public abstract bool CanExecute(object parameter);

        /// <summary>
        /// Re-raising on every history change lets bound controls requery CanExecute straight away.
        /// </summary>
        private void UndoRedoSessionHistoryChanged(object sender, EventArgs e)
        {
            OnCanExecuteChanged();
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Occurs when can execute has changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Called when can execute has changed.
        /// </summary>
        private void OnCanExecuteChanged()
        {
            // Copied to a local first, so a handler removed between the check and the call cannot
            // cause a null invocation.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion Events
    }
}
