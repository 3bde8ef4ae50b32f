/*
 * Provides a shared tool for static pictures. Its group label is a resource string resolved by
 * ICSharpCode.Core.StringParser, and the kind of model it builds depends on the designer options
 * of the design panel context.
 */
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class StaticPictureTool : ComplatedShowSettingToolBase<StaticPicture>
	{
		private static StaticPictureTool _instance;

		public static StaticPictureTool Instance
		{
			get
			{
				if (StaticPictureTool._instance == null)
				{
					StaticPictureTool._instance = new StaticPictureTool();
				}
				return StaticPictureTool._instance;
			}
		}

		protected override string GroupName
		{
			get
			{
				return ICSharpCode.Core.StringParser.Parse("${res:Torvoto.Tools.Draw.Static.Images}");
			}
		}
		protected override StaticPicture CreateGraphic()
		{
			return new StaticPicture();
		}

		protected override IGraphic CreateModel()
		{
			// The id is generated once, before the branch, so both kinds of model get an id for
			// the StaticPictureInfo type.
			int num = this.GenerateComponentId(typeof(StaticPictureInfo));
			DesignerOptions designerOptions = base.DesignPanel.Context.Services.GetDesignerOptions();
			// The graph designer gets a model built for the graph library, and any other designer
			// gets a plain child model.
			if (designerOptions.IsGraphDesigner)
			{
				return VectorComponentBase<StaticPictureInfo>.CreateAsChildForGraphLib(num);
			}
			return StaticPictureInfo.CreateAsChild(num);
		}
	}
}
