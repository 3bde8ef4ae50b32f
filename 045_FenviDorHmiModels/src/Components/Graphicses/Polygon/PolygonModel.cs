/*
 * Holds a polygon component's state as separate parts (basic info, closed-graph lamp, dynamic
 * graph, display settings and a point string) and converts it to and from PolygonInfoDto. Load
 * builds a new model from a DTO, and Save writes the model back into a caller-supplied DTO; each
 * handles the polygon's own parts first and then passes the DTO to the vector base class.
 * Interface properties such as Lamp and DynamicGraph return the same objects as the settable Info
 * properties, so the checker, address provider and location manager work on the data that Save
 * later writes.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components;

namespace FenviDor.Hmi.Models.Components.Graphicses.Polygon
{
    /// <summary>
    ///     多边形模型
    /// </summary>
    [Serializable]
    public class PolygonModel : VectorComponentBaseModel, IPolygonModel
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        public PolygonModel()
        {
        }
        /// <summary>
        ///     获取图形类型。
        /// </summary>
        public override GraphicType GraphicType
        {
            get
            {
                // Fixed for every instance, independent of loaded data.
                return GraphicTypes.Polygon;
            }
        }

        #region 属性

        /// <summary>
        ///     获取图形位置。
        /// </summary>
        public override IGraphicPosition Position
        {
            // Reads through NormalInfo, so it needs NormalInfo to be set; a model from the
            // parameterless constructor, or one loaded from a DTO without basic info, has none.
            get { return NormalInfo.Position; }
        }
        /// <summary>
        ///     多边形基本信息。
        /// </summary>
        public PolygonNormalModel NormalInfo { get; set; }
        /// <summary>
        ///     封闭图元模拟量给源配置
        /// </summary>
        public LampForClosedGraphModel LampInfo { get; set; }
        /// <summary>
        ///     封闭图元动画效果数据
        /// </summary>
        public DynamicGraphModel DynamicGraphInfo { get; set; }
        /// <summary>
        ///     显示设置 
        /// </summary>
        public DisplaySettingModel DisplayInfo { get; set; }

        /// <summary>
        ///    获取用来对封闭图元模拟量给源进行操作的模块（实现此项功能需要引用实现了接口 <see cref="ILampForClosedGraphModel"/> 的模块）。
        /// </summary>
        public ILampForClosedGraphModel Lamp
        {
            // Returns LampInfo itself, so edits made through this interface are what Save writes.
            get { return LampInfo; }
        }

        /// <summary>
        ///     获取用来对动画效果配置进行操作的模块（实现此项功能需要引用实现了接口 <see cref="IDynamicGraphModel"/> 的模块）。
        /// </summary>
        public IDynamicGraphModel DynamicGraph
        {
            get { return DynamicGraphInfo; }
        }

        /// <summary>
        ///     获取用来对显示设置进行操作的模块（实现此项功能需要引用实现了接口 <see cref="IDisplaySettingModel"/> 的模块）。
        /// </summary>
        public IDisplaySettingModel DisplaySetting
        {
            get { return DisplayInfo; }
        }
        /// <summary>
        /// Point list kept as a string; Load and Save copy it unchanged and nothing here parses it.
        /// </summary>
        public string PointCollect
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        ///     加载数据至新的实例中。
        /// </summary>
        /// <param name="polygonInfoDto"> 用于加载的数据。</param>
        /// <returns>加载后的实例。</returns>
        [NotNull]
        public static PolygonModel Load(PolygonInfoDto polygonInfoDto)
        {
            // A null DTO throws instead of producing an empty model.
            if (polygonInfoDto == null)
            {
                throw new ArgumentNullException(nameof(polygonInfoDto));
            }
            // Parts start out null and are filled by LoadCore.
            var retInfo = new PolygonModel();
            retInfo.LoadCore(polygonInfoDto);
            return retInfo;
        }
        /// <summary>
        ///     加载数据至当前实例中。
        /// </summary>
        /// <param name="polygonInfoDto">用于加载的数据。</param>
        private void LoadCore(PolygonInfoDto polygonInfoDto)
        {
            // A null section in the DTO leaves the matching part null rather than creating an
            // empty one.
            if (polygonInfoDto.NormalInfo != null)
            {
                this.NormalInfo = PolygonNormalModel.Load(polygonInfoDto.NormalInfo);
            }
            if (polygonInfoDto.LampInfo != null)
            {
                this.LampInfo = LampForClosedGraphModel.Load(polygonInfoDto.LampInfo);
            }
            if (polygonInfoDto.DynamicGraphInfo != null)
            {
                this.DynamicGraphInfo = DynamicGraphModel.Load(polygonInfoDto.DynamicGraphInfo);
            }
            if (polygonInfoDto.DisplayInfo != null)
            {
                this.DisplayInfo = DisplaySettingModel.Load(polygonInfoDto.DisplayInfo);
            }
            // Copied even when null, unlike the part sections above.
            this.PointCollect = polygonInfoDto.PointCollect;
            // Base-class fields are loaded after the polygon's own parts.
            base.LoadCore(polygonInfoDto);
        }

        /// <summary>
        ///     保存数据至给定的数据传输对象中。
        /// </summary>
        /// <param name="polygonInfoDto">数据传输对象。</param>
        /// <returns>保存后的数据传输对象。</returns>
        public PolygonInfoDto Save(PolygonInfoDto polygonInfoDto)
        {
            if (polygonInfoDto == null)
            {
                throw new ArgumentNullException(nameof(polygonInfoDto));
            }
            // Only non-null parts are written; a missing DTO section is created first, an existing
            // one is filled in place, and a null part leaves whatever the DTO already held.
            if (this.NormalInfo != null)
            {
                if (polygonInfoDto.NormalInfo == null)
                {
                    polygonInfoDto.NormalInfo = new PolygonNormalInfoDto();
                }
                this.NormalInfo.Save(polygonInfoDto.NormalInfo);
            }
            if (this.LampInfo != null)
            {
                if (polygonInfoDto.LampInfo == null)
                {
                    polygonInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                this.LampInfo.Save(polygonInfoDto.LampInfo);
            }
            if (this.DynamicGraphInfo != null)
            {
                if (polygonInfoDto.DynamicGraphInfo == null)
                {
                    polygonInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                this.DynamicGraphInfo.Save(polygonInfoDto.DynamicGraphInfo);
            }
            if (this.DisplayInfo != null)
            {
                if (polygonInfoDto.DisplayInfo == null)
                {
                    polygonInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                this.DisplayInfo.Save(polygonInfoDto.DisplayInfo);
            }
            // Copied unconditionally, so a null PointCollect clears the DTO's value.
            polygonInfoDto.PointCollect = this.PointCollect;
            base.Save(polygonInfoDto);
            // Returns the same DTO instance that was passed in, now filled.
            return polygonInfoDto;
        }

    }
}
