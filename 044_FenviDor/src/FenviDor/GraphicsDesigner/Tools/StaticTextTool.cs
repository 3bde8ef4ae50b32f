/*
 * Provides a shared static text tool that builds each model with a generated id and pairs it with
 * a setting view model for the project current at that moment.
 */
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Services;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class StaticTextTool : SettingFirstCreateComponentTool<StaticText>
	{
		private static StaticTextTool _instance;

		public static StaticTextTool Instance
		{
            get { return _instance ?? (_instance = new StaticTextTool()); }
		}

		protected override IGraphic CreateModel()
		{
			return StaticTextInfo.CreateAsChild(GenerateComponentId(typeof(StaticTextInfo)));
		}

        protected override object CreateViewModel(IGraphic graphic)
        {
            // Casting through object lets the IGraphic reach StaticTextInfo, and any other graphic
            // type throws InvalidCastException.
            return new StaticTextSettingViewModel((StaticTextInfo)(object)graphic, HmiServices.ProjectService.CurrentProject);
        }
	}
}
