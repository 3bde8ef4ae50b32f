/*
 * A menu command whose Run hands the key "Drawing.DrawSectorRing" to AppService.Invoke and does no
 * other work itself.
 */
using ICSharpCode.Core;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    /// <summary>
    /// 绘制圆环
    /// </summary>
    public class CreateSectorRingCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawSectorRing");
        }
    }
}
