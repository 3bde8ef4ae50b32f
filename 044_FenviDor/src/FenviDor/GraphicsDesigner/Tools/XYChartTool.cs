/*
 * Exposes one shared tool for placing XY charts; CreateModel gives the settings-first base class a
 * chart model built as a child, under an id generated for the XY chart model type.
 */
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class XYChartTool : SettingFirstCreateComponentTool<XYChart>
	{
	    private static XYChartTool _xYChartTool;

	    public static XYChartTool Instance
	    {
	        get
	        {
	            if (_xYChartTool == null)
	            {
	                _xYChartTool = new XYChartTool();
	            }
	            return _xYChartTool;
	        }
	    }

	    protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
	    {
	        return FenviDor.Components.Parts.XYChartPart.XYChartInfo.CreateAsChild(GenerateComponentId(typeof(FenviDor.Components.Parts.XYChartPart.XYChartInfo)));
		}
	}
}
