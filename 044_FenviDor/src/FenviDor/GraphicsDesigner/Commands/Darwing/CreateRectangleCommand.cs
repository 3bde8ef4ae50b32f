/*
 * A menu command whose Run does nothing but pass the key "Drawing.DrawRectangle" to
 * AppService.Invoke, keeping no state.
 */
using ICSharpCode.Core;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    /// <summary>
    /// 绘制矩形
    /// </summary>
    public class CreateRectangleCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawRectangle");
        }
    }
}
