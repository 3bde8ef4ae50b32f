/*
 * Menu command that draws a pie chart through GraphDrawingService, keeping no state and making no
 * checks first.
 */
using ICSharpCode.Core;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{   
    public class PieChartCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            GraphDrawingService.DrawPieChart();
        }


    }
}
