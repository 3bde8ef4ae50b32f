/*
 * Supplies the straight-line drawing tool, with one shared instance that builds a Line view and a
 * LineInfo model. When the designer options mark a graph designer, the graph-library model is used
 * instead. A drag sets the line's two endpoints directly from the start and end points. Before the
 * commit, a line shorter than the minimum along an axis is stretched to that minimum and tagged
 * vertical or horizontal.
 */
using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using System;
using System.Windows;
using FenviDor.Components.Graphicses;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class LineTool : SingleStepGraphicToolBase<Line>
    {
        private static LineTool _instance;

        public static LineTool Instance
        {
            get { return _instance ?? (_instance = new LineTool()); }
        }

        /// <summary>
        /// 创建线条
        /// </summary>
        /// <returns>线条</returns>
        protected override Line CreateGraphic()
        {
            return new Line();
        }

        /// <summary>
        /// 创建数据模型（采用组件config文件中的Info类）
        /// </summary>
        /// <returns></returns>
        protected override IGraphic CreateModel()
        {
            var id = GenerateComponentId(typeof(LineInfo));
            if (DesignPanel.Context.Services.GetDesignerOptions().IsGraphDesigner)
            {
                return LineInfo.CreateAsChildForGraphLib(id);
            }
            return LineInfo.CreateAsChild(id);
        }

        /// <summary>
        /// 组名
        /// </summary>
        protected override string GroupName
        {
            get { return StringParser.Parse("${res:绘制直线}"); }
        }

        /// <summary>
        /// 设置图像位置
        /// </summary>
        /// <param name="graphic">图元</param>
        /// <param name="startPt">起点</param>
        /// <param name="endPt">终点</param>
        protected override void SetGraphicPosition(Line graphic, Point startPt, Point endPt)
        {
            //设置图形属性
            graphic.SetPoint(startPt, 0);
            // Index 0 holds the start point and index 1 the end point, and OnCommiting reads them
            // back by these same indices.
            graphic.SetPoint(endPt, 1);
        }

        protected override bool OnCommiting(DesignItem createdItem)
        {
            var line = createdItem.View as Line;
            Point startPt = line[0];
            Point endPt = line[1];

            // For example, take start (10,10), end (12,50) and MinWidth 5. The X gap of 2 is under
            // 5, so the end X becomes 15 and the line is tagged Vertical.
            if (Math.Abs(endPt.X - startPt.X) < line.MinWidth)
            {
                endPt.X = startPt.X + line.MinWidth;
                //设置线条类型
                line.LineType = LineType.Vertical;
                line.SetPoint(endPt, 1);
            }
            // This runs after the width check. A click with almost no movement is therefore
            // stretched along both axes and ends up tagged Horizontal.
            if (Math.Abs(endPt.Y - startPt.Y) < line.MinHeight)
            {
                endPt.Y = startPt.Y + line.MinHeight;
                //设置线条类型
                line.LineType = LineType.Horizontal;
                line.SetPoint(endPt, 1);
            }

            // The endpoint adjustments are made before the base commit, so the base commit sees
            // the stretched line.
            return base.OnCommiting(createdItem);
        }
    }
}
