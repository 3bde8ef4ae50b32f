/*
 * Holds the basic appearance of a polygon: border style, position, rotation, fill and shadow, each
 * as its own model, and maps them to and from PolygonNormalInfoDto. Load creates a fresh instance
 * and fills it from the DTO, while Save writes the parts into an existing DTO. Both treat each
 * part independently, so a part missing on one side is skipped and the others still transfer.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;

namespace FenviDor.Hmi.Models.Components.Graphicses.Polygon
{
    /// <summary>
    ///     多边形一般属性模型。
    /// </summary>
    [Serializable]
    public class PolygonNormalModel : ModelBaseModel
    {
        /// <summary>
        ///     获取或设置边框样式。
        /// </summary>
        public GraphicsDashStyleModel BorderStyle { get; set; }

        /// <summary>
        ///     获取或设置图形位置。
        /// </summary>
        public GraphicsPositionModel Position { get; set; }

        /// <summary>
        ///     获取或设置变换信息。
        /// </summary>
        public GraphicsRotateModel Rotate { get; set; }

        /// <summary>
        ///     获取或设置填充类型。
        /// </summary>
        public GraphicsFillModel Fill { get; set; }

        /// <summary>
        ///     获取或设置阴影信息。
        /// </summary>
        public GraphicsShadowModel Shadow { get; set; }

        /// <summary>
        ///     加载数据至新的实例中。
        /// </summary>
        /// <param name="polygonNormalInfoDto"> 用于加载的数据。</param>
        /// <returns>加载后的实例。</returns>
        [NotNull]
        public static PolygonNormalModel Load(PolygonNormalInfoDto polygonNormalInfoDto)
        {
            // Throws for a null DTO; LoadCore itself does no such check and is reached only
            // through here.
            if (polygonNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(polygonNormalInfoDto));
            }

            var retInfo = new PolygonNormalModel();
            retInfo.LoadCore(polygonNormalInfoDto);
            return retInfo;
        }

        /// <summary>
        ///     加载数据至当前实例中。
        /// </summary>
        /// <param name="polygonNormalInfoDto">用于加载的数据。</param>
        private void LoadCore(PolygonNormalInfoDto polygonNormalInfoDto)
        {
            // Each section is loaded only when present; an absent one leaves the property null,
            // and PolygonModel.Position passes that null on.
            if (polygonNormalInfoDto.BorderStyle != null)
            {
                BorderStyle = GraphicsDashStyleModel.Load(polygonNormalInfoDto.BorderStyle);
            }
            if (polygonNormalInfoDto.Position != null)
            {
                Position = GraphicsPositionModel.Load(polygonNormalInfoDto.Position);
            }
            if (polygonNormalInfoDto.Rotate != null)
            {
                Rotate = GraphicsRotateModel.Load(polygonNormalInfoDto.Rotate);
            }
            if (polygonNormalInfoDto.Fill != null)
            {
                Fill = GraphicsFillModel.Load(polygonNormalInfoDto.Fill);
            }
            if (polygonNormalInfoDto.Shadow != null)
            {
                Shadow = GraphicsShadowModel.Load(polygonNormalInfoDto.Shadow);
            }
        }

        /// <summary>
        ///     保存数据至给定的数据传输对象中。
        /// </summary>
        /// <param name="polygonNormalInfoDto">数据传输对象。</param>
        public void Save(PolygonNormalInfoDto polygonNormalInfoDto)
        {
            // The caller supplies the DTO, so Save fills an existing object rather than creating
            // one.
            if (polygonNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(polygonNormalInfoDto));
            }

            // Null parts are skipped and leave the DTO's current section untouched; a present part
            // gets a DTO section created if needed and then writes into it.
            if (BorderStyle != null)
            {
                if (polygonNormalInfoDto.BorderStyle == null)
                {
                    polygonNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }
                BorderStyle.Save(polygonNormalInfoDto.BorderStyle);
            }

            // PolygonModel.Position reads this part back through NormalInfo, so this is the
            // position the component reports.
            if (Position != null)
            {
                if (polygonNormalInfoDto.Position == null)
                {
                    polygonNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(polygonNormalInfoDto.Position);
            }

            if (Rotate != null)
            {
                if (polygonNormalInfoDto.Rotate == null)
                {
                    polygonNormalInfoDto.Rotate = new GraphicsRotateDto();
                }
                Rotate.Save(polygonNormalInfoDto.Rotate);
            }

            if (Fill != null)
            {
                if (polygonNormalInfoDto.Fill == null)
                {
                    polygonNormalInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(polygonNormalInfoDto.Fill);
            }

            // Shadow is the last part; the method returns nothing, because the DTO passed in is
            // updated in place.
            if (Shadow != null)
            {
                if (polygonNormalInfoDto.Shadow == null)
                {
                    polygonNormalInfoDto.Shadow = new GraphicsShadowDto();
                }
                Shadow.Save(polygonNormalInfoDto.Shadow);
            }
        }
    }
}
