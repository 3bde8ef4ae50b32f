/*
 * Holds the basic data of a line graphic: start and end coordinates, line type, dash style,
 * arrows, rotation, position and the point list for polylines. It converts this data to and from
 * LineNormalInfoDto. Load builds a new model from a DTO and Save writes one back. Scalar values
 * are always copied, while each nested style object is copied only when present.
 */
using System;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using System.Windows.Resources;
using System.Windows;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Graphicses.Line
{
    /// <summary>
    /// The properties have no validation. Coordinates may be any double, including negative values
    /// or NaN, and X1/Y1 need not be smaller than X2/Y2.
    /// </summary>
    [Serializable]
    public class LineNormalModel : ModelBaseModel
    {
        #region 基本属性实现

        #region X1属性
        /// <summary>
        /// 起始点X
        /// </summary>
        public double X1 { get; set; }
        #endregion

        #region X2属性
        /// <summary>
        /// 终止点X
        /// </summary>
        public double X2 { get; set; }
        #endregion

        #region Y1属性

        /// <summary>
        /// 起始点Y
        /// </summary>
        public double Y1 { get; set; }

        #endregion

        #region Y2属性

        /// <summary>
        /// 终止点Y
        /// </summary>
        public double Y2 { get; set; }

        #endregion
        #region LineType
        /// <summary>
        /// 线条类型
        /// </summary>
        public LineType LineType { get; set; }
        #endregion

        #region BorderStyle属性
        /// <summary>
        /// 线条样式
        /// </summary>
        public GraphicsDashStyleModel BorderStyle { get; set; }
        #endregion

        #region GraphicsArrow属性
        /// <summary>
        /// 箭头信息
        /// </summary>
        public GraphicsArrowModel GraphicsArrow { get; set; }
        #endregion

        #region Rotate属性
        /// <summary>
        /// 旋转信息
        /// </summary>
        public GraphicsRotateModel Rotate { get; set; }
        #endregion

        #region Position属性
        /// <summary>
        /// 位置信息
        /// </summary>
        public GraphicsPositionModel Position { get; set; }
        #endregion

        #region PointCollect属性

        /// <summary>
        /// 画折线包含的点集合
        /// </summary>
        public string PointCollect { get; set; }

        #endregion

        #endregion
        #region  静态构造方法
        /// <summary>
        /// 装载
        /// </summary>
        /// <param name="lineNormalInfoDto"></param>
        /// <returns></returns>
        [NotNull]
        public static LineNormalModel Load(LineNormalInfoDto lineNormalInfoDto)
        {
            // Throws ArgumentNullException on a null DTO; otherwise always returns a new, filled
            // model.
            if (lineNormalInfoDto == null)
            {
                throw new ArgumentNullException("lineNormalInfoDto");
            }
            var lineNormalInfo = new LineNormalModel();
            lineNormalInfo.LoadCore(lineNormalInfoDto);
            return lineNormalInfo;
        }
        #endregion

        #region 数据转换方法实现

        #region LoadCore方法
        /// <summary>
        /// Copies every scalar field unconditionally, so a DTO holding defaults gives defaults (for
        /// example X1 becomes 0). Nested parts missing from the DTO are skipped and stay null on
        /// this new model.
        /// </summary>
        LineNormalModel LoadCore(LineNormalInfoDto lineNormalInfoDto)
        {
            X1 = lineNormalInfoDto.X1;
            X2 = lineNormalInfoDto.X2;
            Y1 = lineNormalInfoDto.Y1;
            Y2 = lineNormalInfoDto.Y2;
            // The DTO keeps LineType in its own DTO form. The FromDto extension converts it here,
            // and Save uses ToDto for the reverse.
            LineType = lineNormalInfoDto.LineType.FromDto();
            if (lineNormalInfoDto.BorderStyle != null)
            {
                BorderStyle = GraphicsDashStyleModel.Load(lineNormalInfoDto.BorderStyle);
            }
            if (lineNormalInfoDto.GraphicsArrow != null)
            {
                GraphicsArrow = GraphicsArrowModel.Load(lineNormalInfoDto.GraphicsArrow);
            }
            if (lineNormalInfoDto.Rotate != null)
            {
                Rotate = GraphicsRotateModel.Load(lineNormalInfoDto.Rotate);
            }
            if (lineNormalInfoDto.Position != null)
            {
                Position = GraphicsPositionModel.Load(lineNormalInfoDto.Position);
            }
            // The polyline points are kept as one string, exactly as the DTO holds it, with no
            // parsing or checking here.
            PointCollect = lineNormalInfoDto.PointCollect;
            return this;
        }
        #endregion

        #region Save方法
        /// <summary>
        /// Writes into the caller's DTO in place. Coordinates, LineType and PointCollect are always
        /// overwritten, and a null PointCollect is written as null.
        /// </summary>
        public void Save(LineNormalInfoDto lineNormalInfoDto)
        {
            if (lineNormalInfoDto == null)
            {
                throw new ArgumentNullException("lineNormalInfoDto");
            }
            lineNormalInfoDto.X1 = X1;
            lineNormalInfoDto.X2 = X2;
            lineNormalInfoDto.Y1 = Y1;
            lineNormalInfoDto.Y2 = Y2;
            lineNormalInfoDto.LineType = LineType.ToDto();
            // A nested part present on the model updates the DTO's existing object, or a new one
            // when none exists. A part that is null on the model leaves whatever the DTO already
            // holds, so a style dropped from the model still survives in the DTO.
            if (BorderStyle != null)
            {
                if (lineNormalInfoDto.BorderStyle == null)
                {
                    lineNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(lineNormalInfoDto.BorderStyle);
            }
            if (GraphicsArrow != null)
            {
                if (lineNormalInfoDto.GraphicsArrow == null)
                {
                    lineNormalInfoDto.GraphicsArrow = new GraphicsArrowDto();
                }
                GraphicsArrow.Save(lineNormalInfoDto.GraphicsArrow);
            }
            if (Rotate != null)
            {
                if (lineNormalInfoDto.Rotate == null)
                {
                    lineNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(lineNormalInfoDto.Rotate);
            }
            if (Position != null)
            {
                if (lineNormalInfoDto.Position == null)
                {
                    lineNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(lineNormalInfoDto.Position);
            }
            lineNormalInfoDto.PointCollect = PointCollect;
        }
        #endregion

        #endregion
    }
}
