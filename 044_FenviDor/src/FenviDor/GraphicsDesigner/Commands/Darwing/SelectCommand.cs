/*
 * A menu command whose Run only forwards the key "Drawing.Select" to AppService.Invoke, with no
 * state of its own.
 */
using ICSharpCode.Core;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    /// <summary>
    /// 选择
    /// </summary>
    public class SelectCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.Select");
        }
    }
}
