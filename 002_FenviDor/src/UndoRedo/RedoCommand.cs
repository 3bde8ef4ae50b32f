using Torvoto.Annotations;
using Reversible;
namespace FenviDor.UndoRedo
{
    /// <summary>
    /// CanExecute mirrors the session's CanRedo, and the base class raises CanExecuteChanged on
    /// every history change. The command parameter is ignored.
    /// </summary>
    public class RedoCommand : UndoRedoCommandBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RedoCommand" /> class.
        /// </summary>
        /// <param name="undoRedoSession"></param>
        public RedoCommand([NotNull] UndoRedoSession undoRedoSession) : base(undoRedoSession) { }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Determines if the command can execute.
        /// </summary>
        /// <returns>
        /// True if the command can execute.
        /// </returns>
        /// <param name="parameter">The parameter used when determining if the command can execute.</param>
        public override bool CanExecute(object parameter)
        {
            // Reads the session on every call, so the result always reflects the current history.
            return UndoRedoSession.CanRedo();
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter used when executing the command.</param>
        public override void Execute(object parameter)
        {
            UndoRedoSession.Redo();
        }

        #endregion Public Methods
    }
}
