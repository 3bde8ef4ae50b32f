/*
 * Exposes undo and redo as ICommand objects for binding. Both are built once over the
 * UndoRedoSession passed to the constructor.
 */
using System.Windows.Input;

using Torvoto.Annotations;
using FenviDor.UndoRedo;
using Reversible;

namespace FenviDor.GraphicsDesigner.Services
{
    public class UndoRedoCommands : IUndoRedoCommands
    {
        private readonly UndoRedoSession undoRedoSession;

        public ICommand UndoCommand { get; private set; }

        public ICommand RedoCommand { get; private set; }

        public UndoRedoCommands([NotNull] UndoRedoSession undoRedoSession)
        {
            if (undoRedoSession == null)
            {
                throw new System.ArgumentNullException(nameof(undoRedoSession));
            }
            this.undoRedoSession = undoRedoSession;
            // Both commands share this one session, so they act on the same recorded history.
            UndoCommand = new UndoCommand(undoRedoSession);
            RedoCommand = new RedoCommand(undoRedoSession);
        }
    }
}
