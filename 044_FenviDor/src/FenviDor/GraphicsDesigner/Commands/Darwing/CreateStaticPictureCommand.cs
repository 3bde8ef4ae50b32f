/*
 * A menu command whose Run only forwards the key "Drawing.DrawStaticPicture" to AppService.Invoke,
 * keeping no state of its own.
 */
using ICSharpCode.Core;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    /// <summary>
    /// 绘制静态图片
    /// </summary>
    public class CreateStaticPictureCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawStaticPicture");
        }
    }
}
