/*
 * Two menu commands: CreateElbowCommand calls GraphDrawingService.CreateElbow, and
 * CreateRecipeCommand calls GraphDrawingService.DrawRecipe, each with no arguments or checks.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 绘制管线元素微型盒
    /// </summary>
    public class CreateElbowCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            GraphDrawingService.CreateElbow();
        }
    }

    /// <summary>
    /// 绘制配方微型盒
    /// </summary>
    public class CreateRecipeCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            // Unlike the GCode editor command, no check on existing graphics runs before drawing a
            // recipe.
            GraphDrawingService.DrawRecipe();
        }
    }
}
