using System.Windows.Input;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.Services
{
    /// <summary>
    /// UNDO、REDOの操作を表すインテフェース。
    /// </summary>
    public interface IUndoRedoCommands
    {
        /// <summary>
        /// 前の操作を元に戻すの操作が必要。
        /// </summary>
        [NotNull]
        ICommand UndoCommand { get; }

        /// <summary>
        /// 操作を繰り返すには、必要。
        /// </summary>
        [NotNull]
        ICommand RedoCommand { get; }
    }
}
