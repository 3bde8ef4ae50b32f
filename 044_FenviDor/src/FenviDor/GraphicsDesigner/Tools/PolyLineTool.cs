/*
 * Draws polylines point by point through the multi-step tool base. CreateGraphic supplies an empty
 * PolyLine, and SetGraphicPosition places the point at the given index. CanCommit gates on the
 * control-point count, and OnGraphicComplated trims the final point from the created view.
 * CreateModel picks a graph-library model or an ordinary child model depending on the designer
 * options.
 */
using System;
using System.Windows;
using System.Windows.Input;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class PolyLineTool : MultiStepGraphicToolBase<PolyLine>
	{
		static PolyLineTool instance;

		/// <summary>
		/// 内部使用的单体实例
		/// </summary>
		public static PolyLineTool Instance
		{
			// Built on first access and reused afterwards.
			get { return instance ?? (instance = new PolyLineTool()); }
		}

		/// <summary>
		/// 返回未初始状态的折线图形对象
		/// </summary>
		protected override PolyLine CreateGraphic()
		{
			return new PolyLine();
		}

		protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
		{
			var id = GenerateComponentId(typeof(PolyLineInfo));
			// In graph-designer mode the model comes from the graph-library factory; otherwise the
			// ordinary child factory is used. Both receive the same generated id.
			if (DesignPanel.Context.Services.GetDesignerOptions().IsGraphDesigner)
				return FenviDor.Components.VectorComponentBase<PolyLineInfo>.CreateAsChildForGraphLib(id);
			return PolyLineInfo.CreateAsChild(id);

		}

		public override Cursor Cursor
		{
			get
			{
				return Cursors.Pen;
			}
		}


		protected override string GroupName
		{
			get { return StringParser.Parse("${res:绘制折线}"); }
		}

		protected override void SetGraphicPosition(PolyLine graphic, Point curPt, int pointIndex)
		{
			graphic.SetPoint(curPt, pointIndex);
		}

		protected override void OnGraphicComplated(DesignItem createdItem)
		{
			var pl = createdItem.View as PolyLine;
			// Any view that is not a PolyLine is rejected, with the view's ToString text as the
			// exception message.
			if (pl == null)
				throw new NotSupportedException(createdItem.View.ToString());

			// Drops the last control point, so a view holding 4 points keeps its first 3.
			pl.RemovePoint(pl.ControlPtCount - 1);
		}

		protected override bool CanCommit(PolyLine graphic)
		{
			// At least three control points are required; with 2 points this returns false.
			return graphic.ControlPtCount > 2;
		}
	}
}
