/*
 * A menu command whose Run hands the key "Drawing.DrawStaticText" to AppService.Invoke and
 * performs no other checks or work.
 */
using ICSharpCode.Core;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    /// <summary>
    /// 绘制静态文本
    /// </summary>
    public class CreateStaticTextCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawStaticText");
        }
    }
}
