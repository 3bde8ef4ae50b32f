/*
 * Draws polygons vertex by vertex through the multi-step tool base. CreateGraphic gives an empty
 * Polygon, and SetGraphicPosition puts the vertex at the given index on the current point.
 * CanCommit requires more than two control points, and OnGraphicComplated removes the last one
 * from the finished view. CreateModel chooses a graph-library or ordinary child model from the
 * designer options.
 */
using System;
using System.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using Point = System.Windows.Point;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class PolygonTool : MultiStepGraphicToolBase<Polygon>
	{
		static PolygonTool instance;

		/// <summary>
		/// 内部使用的单体实例
		/// </summary>
		public static PolygonTool Instance
		{
			// The instance is made on first read of Instance and then reused.
			get { return instance ?? (instance = new PolygonTool()); }
		}

		/// <summary>
		/// 返回未初始状态的多边形图形对象
		/// </summary>
		protected override Polygon CreateGraphic()
		{
			return new Polygon();
		}


		protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
		{
			var id = GenerateComponentId(typeof(PolygonInfo));
			// When the designer options report graph-designer mode, the graph-library factory is
			// used; otherwise PolygonInfo.CreateAsChild builds the model. Both use the same id.
			if (DesignPanel.Context.Services.GetDesignerOptions().IsGraphDesigner)
				return FenviDor.Components.VectorComponentBase<PolygonInfo>.CreateAsChildForGraphLib(id);
			return PolygonInfo.CreateAsChild(id);

		}

		protected override string GroupName
		{
			get { return StringParser.Parse("${res:绘制多边形}"); }
		}

		protected override void SetGraphicPosition(Polygon graphic, Point curPt, int pointIndex)
		{
			graphic.SetPoint(curPt, pointIndex);
		}

		protected override void OnGraphicComplated(DesignItem createdItem)
		{
			var pl = createdItem.View as Polygon;
			// Views of any other type raise NotSupportedException, with the view's ToString text
			// as the message.
			if (pl == null)
				throw new NotSupportedException(createdItem.View.ToString());

			// Removes the final control point, so 5 points become 4.
			pl.RemovePoint(pl.ControlPtCount - 1);
		}

		protected override bool CanCommit(Polygon graphic)
		{
			// Returns true from 3 control points upward; 2 or fewer return false.
			return graphic.ControlPtCount > 2;
		}
	}
}
