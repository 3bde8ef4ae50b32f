/*
 * Lazily creates one shared slider tool on first access to Instance, and builds each new slider
 * model as a child with an id generated for the SliderInfo type.
 */
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class SliderTool : SettingFirstCreateComponentTool<Slider>
	{
		private static SliderTool _instance;

		public static SliderTool Instance
		{
			get { return _instance ?? (_instance = new SliderTool()); }
		}

		protected override IGraphic CreateModel()
		{
			return SliderInfo.CreateAsChild(this.GenerateComponentId(typeof(SliderInfo)));
		}
	}
}
