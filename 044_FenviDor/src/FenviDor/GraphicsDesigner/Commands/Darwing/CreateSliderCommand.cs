/*
 * A menu command whose Run only passes the key "Drawing.DrawSlider" to AppService.Invoke, with no
 * checks or state.
 */
using ICSharpCode.Core;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    /// <summary>
    /// 绘制滑块
    /// </summary>
    public class CreateSliderCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawSlider");
        }
    }
}
