/*
 * Menu command whose Run only delegates to MoveLeftCommand.ExecuteNudge, reusing the leftward
 * nudge behaviour for the left-indent menu entry.
 */
using ICSharpCode.Core;
using Nudge.Left;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    /// <summary>
    /// 向左缩进命令
    /// </summary>
    public class LeftIndentCommand :
        AbstractMenuCommand
    {
        #region - ICommand成员 -

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Run()
        {
            MoveLeftCommand.ExecuteNudge();
        }

        #endregion - ICommand成员 -
    }
}
