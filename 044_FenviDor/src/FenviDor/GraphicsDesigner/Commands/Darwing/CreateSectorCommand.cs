/*
 * A menu command whose Run only forwards the key "Drawing.DrawSector" to AppService.Invoke, with
 * no checks or state.
 */
using ICSharpCode.Core;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    /// <summary>
    /// 绘制扇形
    /// </summary>
    public class CreateSectorCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawSector");
        }
    }
}
