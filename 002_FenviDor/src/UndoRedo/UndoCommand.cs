using Torvoto.Annotations;
using Reversible;
namespace FenviDor.UndoRedo
{
    /// <summary>
    /// CanExecute mirrors the session's CanUndo, and the base class raises CanExecuteChanged on
    /// every history change. The command parameter is ignored.
    /// </summary>
    public class UndoCommand : UndoRedoCommandBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoCommand" /> class.
        /// </summary>
        /// <param name="undoRedoSession"></param>
        public UndoCommand([NotNull] UndoRedoSession undoRedoSession) : base(undoRedoSession) { }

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
            return UndoRedoSession.CanUndo();
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter used when executing the command.</param>
        public override void Execute(object parameter)
        {
            UndoRedoSession.Undo();
        }

        #endregion Public Methods
    }
}
