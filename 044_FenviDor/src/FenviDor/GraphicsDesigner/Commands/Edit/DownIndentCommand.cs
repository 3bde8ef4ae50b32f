/*
 * Menu command whose Run only delegates to MoveDownCommand.ExecuteNudge, reusing the downward
 * nudge behaviour for the down-indent menu entry.
 */
using ICSharpCode.Core;
using Nudge.Down;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    /// <summary>
    /// 向下缩进命令
    /// </summary>
    public class DownIndentCommand :
        AbstractMenuCommand
    {
        #region - ICommand成员 -

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Run()
        {
            MoveDownCommand.ExecuteNudge();
        }

        #endregion - ICommand成员 -
    }
}
