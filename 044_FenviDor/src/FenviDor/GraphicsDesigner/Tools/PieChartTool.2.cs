/*
 * Supplies the designer tool that places a pie chart component, using one lazily created shared
 * instance whose CreateModel builds a PieChartInfo child under an id generated for the PieChart
 * type.
 */
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Tools;
using ICSharpCode.WpfDesign.AddIn;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class PieChartTool : SettingFirstCreateComponentTool<PieChart>
    {
        private static PieChartTool _instance;

        public static PieChartTool Instance
        {
            get
            {
                // Only the first read constructs the tool; every later read returns that same
                // object.
                if (_instance == null)
                {
                    _instance = new PieChartTool();
                }
                return _instance;
            }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            return (FenviDor.GraphicsDesign.IGraphic)PieChartInfo.CreateAsChild(GenerateComponentId(typeof(PieChart)));

        }


    }
}
