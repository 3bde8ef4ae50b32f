/*
 * Data model of a line graphic. It holds four optional parts: basic geometry and style
 * (NormalInfo), lamp settings, dynamic-graph settings and display settings, plus the state kept by
 * VectorComponentBaseModel. Load creates a model from a LineInfoDto and Save writes it back into
 * one; each handles a part only when that part is present, and the base class handles its own
 * fields last. The ILineModel members hand the parts out through their interfaces, and Position
 * comes from NormalInfo.
 */
using System;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Lamp;

namespace FenviDor.Hmi.Models.Components.Graphicses.Line
{
    [Serializable]
    public class LineModel : VectorComponentBaseModel, ILineModel
    {
        #region ILineModel实现

        /// <summary>
        /// Each ILineModel property returns the stored part object itself, or null when that part
        /// was not loaded.
        /// </summary>
        ILampForUnClosedGraphModel ILineModel.Lamp
        {
            get { return LampInfo; }
        }

        IDynamicGraphModel ILineModel.DynamicGraph
        {
            get { return DynamicGraphInfo; }
        }

        IDisplaySettingModel ILineModel.DisplaySetting
        {
            get { return DisplayInfo; }
        }

        #endregion

        #region 元件属性实现
        public override GraphicType GraphicType
        {
            // Fixed for every line, whatever data was loaded.
            get { return GraphicTypes.Line; }
        }
        
        #region 位置信息
        public override IGraphicPosition Position
        {
            get 
            {
                // Requires NormalInfo to be set, otherwise this getter throws
                // NullReferenceException. The result may still be null if the DTO had no position.
                return NormalInfo.Position; 
            }       
        }
        #endregion

        #endregion
        #region  静态构造方法
        /// <summary>
        /// 装载
        /// </summary>
        /// <param name="lineInfoDto"></param>
        /// <returns></returns>
        [NotNull]
        public static LineModel Load(LineInfoDto lineInfoDto)
        {
            if (lineInfoDto == null)
            {
                throw new ArgumentNullException("lineInfoDto");
            }
            // Starts empty and is filled by LoadCore; any part missing from the DTO stays null.
            var lineInfo = new LineModel();
            lineInfo.LoadCore(lineInfoDto);
            return lineInfo;
        }
        #endregion

        #region LineInfo基本属性实现

        #region NormalInfo属性
        /// <summary>
        /// 线段基本信息
        /// </summary>
        public LineNormalModel NormalInfo { get; set; }
        #endregion

        #region DynamicGraphInfo属性
        /// <summary>
        /// 线段动态信息
        /// </summary>
        public DynamicGraphModel DynamicGraphInfo { get; set; }
        #endregion

        #region DisplayInfo属性
        /// <summary>
        /// 线段显示信息
        /// </summary>
        public DisplaySettingModel DisplayInfo { get; set; }
        #endregion
        #region Lamp属性
        /// <summary>
        /// 灯显示信息子类
        /// </summary>
        public LampForUnClosedGraphModel LampInfo { get; set; }
        #endregion

        #endregion

        #region 数据转换方法实现

        #region LoadCore方法
        /// <summary>
        /// Hides the base LoadCore with a LineInfoDto overload. Each sub-model is loaded only when
        /// its DTO part is present, and then the base class loads its shared fields from the same
        /// DTO.
        /// </summary>
        new void LoadCore(LineInfoDto lineInfoDto)
        {
            if (lineInfoDto.NormalInfo != null)
            {
                NormalInfo = LineNormalModel.Load(lineInfoDto.NormalInfo);
            }
            if (lineInfoDto.LampInfo != null)
            {
                LampInfo = LampForUnClosedGraphModel.Load(lineInfoDto.LampInfo);
            }
            if (lineInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(lineInfoDto.DynamicGraphInfo);
            }
            if (lineInfoDto.DisplayInfo != null)
            {
                DisplayInfo = DisplaySettingModel.Load(lineInfoDto.DisplayInfo);
            }
            base.LoadCore(lineInfoDto);
        }
        #endregion

        #region Save方法
        /// <summary>
        /// Writes into the caller's DTO and returns that same instance. A part missing on the model
        /// leaves the DTO's matching part untouched; for example, a model without LampInfo saved
        /// into a DTO that already has LampInfo keeps that old LampInfo.
        /// </summary>
        public LineInfoDto Save(LineInfoDto lineInfoDto)
        {
            if (lineInfoDto == null)
            {
                throw new ArgumentNullException("lineInfoDto");
            }
            if (NormalInfo != null)
            {
                // An existing DTO part is updated in place, and a new one is created only when
                // absent; the other three parts follow the same pattern.
                if (lineInfoDto.NormalInfo == null)
                {
                    lineInfoDto.NormalInfo = new LineNormalInfoDto();
                }
                NormalInfo.Save(lineInfoDto.NormalInfo);
            }
            if (LampInfo != null)
            {
                if (lineInfoDto.LampInfo == null)
                {
                    lineInfoDto.LampInfo = new LampForUnClosedGraphInfoDto();
                }
                LampInfo.Save(lineInfoDto.LampInfo);
            }
            if (DynamicGraphInfo != null)
            {
                if (lineInfoDto.DynamicGraphInfo == null)
                {
                    lineInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(lineInfoDto.DynamicGraphInfo);
            }
            if (DisplayInfo != null)
            {
                if (lineInfoDto.DisplayInfo == null)
                {
                    lineInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                DisplayInfo.Save(lineInfoDto.DisplayInfo);
            }
            // Base fields are written after the line's own parts.
            base.Save(lineInfoDto);
            return lineInfoDto;
        }
        #endregion

        #endregion
    }
}
