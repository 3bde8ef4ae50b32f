using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    /// <summary>
    /// 格式刷命令
    /// </summary>
    public class FormatPainterCommand :
        AbstractMenuCommand
    {
        #region - ICommand成员 -

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Run()
        {
        }

        #endregion - ICommand成员 -
    }
}
