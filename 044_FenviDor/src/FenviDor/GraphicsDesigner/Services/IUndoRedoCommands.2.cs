using System.Windows.Input;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.Services
{
    /// <summary>
    /// 元に戻す、やり直しコマンドサービスです。
    /// </summary>
    public interface IUndoRedoCommands
    {
        /// <summary>
        /// 元に戻すコマンドを取得します。
        /// </summary>
        [NotNull]
        ICommand UndoCommand { get; }
        
        /// <summary>
        /// やり直しコマンドを取得します。
        /// </summary>
        [NotNull]
        ICommand RedoCommand { get; }
    }
}
