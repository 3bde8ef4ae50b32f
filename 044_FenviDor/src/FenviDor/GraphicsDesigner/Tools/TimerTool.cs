/*
 * Provides the timer placement tool as one shared instance; CreateModel supplies the
 * settings-first base class with the timer's data model.
 */
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class TimerTool : SettingFirstCreateComponentTool<Timer>
	{
	    private static TimerTool _timerTool;

	    public static TimerTool Instance
	    {
	        get
	        {
	            // The instance is built on first access, and every later read returns that same
	            // object.
	            if (_timerTool == null)
	            {
	                _timerTool = new TimerTool();
	            }
	            return _timerTool;
	        }
	    }

	    protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
	    {
	        // Every placement gets a fresh component id generated for the timer model type.
	        return FenviDor.Components.Parts.TimerPart.TimerInfo.CreateAsChild(GenerateComponentId(typeof(FenviDor.Components.Parts.TimerPart.TimerInfo)));
		}
	}
}
