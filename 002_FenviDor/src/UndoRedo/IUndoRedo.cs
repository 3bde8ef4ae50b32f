/*
 * Exposes an object's UndoRedoSession, a Reversible library type, through a read-only property.
 */
using Reversible;

namespace FenviDor.UndoRedo
{
    public interface IUndoRedo
    {
        UndoRedoSession UndoRedoSession
        {
            get;
        }
    }
}
