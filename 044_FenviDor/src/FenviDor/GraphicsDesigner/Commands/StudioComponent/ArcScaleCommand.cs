/*
 * Menu command that asks the string-named drawing entry to draw a scale, choosing the arc variant
 * by passing ScaleType.Arc.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using PresenstationShapes = FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// 弧形标尺
    /// </summary>
    public class ArcScaleCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // The enum value is the only argument.
            AppService.Invoke("Drawing.DrawScale", new object[] { PresenstationShapes.ScaleType.Arc });
        }
    }
}
