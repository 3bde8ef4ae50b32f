/*
 * Lazily creates one shared stop watch tool on first access to Instance, and builds each new stop
 * watch model as a child with an id generated for the StopWatchInfo type.
 */
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class StopWatchTool : SettingFirstCreateComponentTool<StopWatch>
	{
		private static StopWatchTool _instance;

		public static StopWatchTool Instance
		{
			get
			{
				if (StopWatchTool._instance == null)
				{
					StopWatchTool._instance = new StopWatchTool();
				}
				return StopWatchTool._instance;
			}
		}

		protected override IGraphic CreateModel()
		{
			return StopWatchInfo.CreateAsChild(this.GenerateComponentId(typeof(StopWatchInfo)));
		}
	}
}
