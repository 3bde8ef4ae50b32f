/*
 * Maps a locus component between LocusInfoDto and a serializable model made of five optional
 * parts: common locus properties, indicator, tag, graph property, and display settings with
 * condition. Load rejects a null DTO and delegates to LoadCore, which loads each part only when
 * its DTO part exists and finishes with the base component's LoadCore. Save mirrors this. For each
 * non-null part it reuses or creates the nested DTO and writes into it, then lets the base class
 * save the shared fields and returns the same DTO.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.LocusPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.LocusPart
{
    /// <summary>
    /// 轨迹模型
    /// </summary>
    [Serializable]
    public class LocusModel
        : ComponentBaseModel
    {
        /// <summary>
        /// 控件图形类型。
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Locus; }
        }

        /// <summary>
        /// 图形的位置信息。
        /// </summary>
        public override IGraphicPosition Position
        {
            // Position comes from DisplaySettings, which LoadCore sets only when the DTO carries
            // display settings. Without them this getter dereferences null and throws.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// 轨迹公共属性
        /// </summary>
        public LocusCommonPropertyModel LocusCommonProperty { get; set; }

        /// <summary>
        /// 指示器属性
        /// </summary>
        public IndicatorPropertyModel IndicatorProperty { get; set; }

        /// <summary>
        /// 标签属性
        /// </summary>
        public TagPropertyModel TagProperty { get; set; }

        /// <summary>
        /// 图形属性
        /// </summary>
        public GraphPropertyModel GraphProperty { get; set; }

        /// <summary>
        /// 显示设置。
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        #region Load和Save的实现
        /// <summary>
        /// 使用DTO实例自身来加载数据(Load)。
        /// </summary>
        /// <param name="locusInfoDto">轨迹信息DTO实例。</param>
        /// <returns>轨迹信息Model实例。</returns>
        [NotNull]
        public static LocusModel Load(LocusInfoDto locusInfoDto)
        {
            if (locusInfoDto == null)
            {
                throw new ArgumentNullException("locusInfoDto");
            }

            var model = new LocusModel();
            model.LoadCore(locusInfoDto);
            return model;
        }

        private void LoadCore(LocusInfoDto locusInfoDto)
        {
            // Each part is optional: a missing DTO part leaves the matching property null, and
            // nothing here requires any part to exist.
            if (locusInfoDto.LocusCommonProperty != null)
            {
                LocusCommonProperty = LocusCommonPropertyModel.Load(locusInfoDto.LocusCommonProperty);
            }
            if (locusInfoDto.IndicatorProperty != null)
            {
                IndicatorProperty = IndicatorPropertyModel.Load(locusInfoDto.IndicatorProperty);
            }
            if (locusInfoDto.TagProperty != null)
            {
                TagProperty = TagPropertyModel.Load(locusInfoDto.TagProperty);
            }
            if (locusInfoDto.GraphProperty != null)
            {
                GraphProperty = GraphPropertyModel.Load(locusInfoDto.GraphProperty);
            }
            if (locusInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(locusInfoDto.DisplaySettings, false);
            }
            // The base LoadCore runs after all parts have been set.
            base.LoadCore(locusInfoDto);
        }

        /// <summary>
        /// 保存为DTO。
        /// </summary>
        /// <param name="locusInfoDto">轨迹信息DTO实例。</param>
        /// <returns>轨迹信息DTO实例。</returns>
        public LocusInfoDto Save(LocusInfoDto locusInfoDto)
        {
            if (locusInfoDto == null)
            {
                throw new ArgumentNullException("locusInfoDto");
            }

            // Every part follows the same pattern. A null model part leaves the DTO's value as it
            // was, so Save never clears data already in the DTO. A non-null part writes into the
            // existing nested DTO or into a new one. For example, a model with only TagProperty
            // set changes just the DTO's TagProperty and base fields.
            if (LocusCommonProperty != null)
            {
                if (locusInfoDto.LocusCommonProperty == null)
                {
                    locusInfoDto.LocusCommonProperty = new LocusCommonPropertyInfoDto();
                }
                LocusCommonProperty.Save(locusInfoDto.LocusCommonProperty);
            }
            if (IndicatorProperty != null)
            {
                if (locusInfoDto.IndicatorProperty == null)
                {
                    locusInfoDto.IndicatorProperty = new IndicatorPropertyInfoDto();
                }
                IndicatorProperty.Save(locusInfoDto.IndicatorProperty);
            }
            if (TagProperty != null)
            {
                if (locusInfoDto.TagProperty == null)
                {
                    locusInfoDto.TagProperty = new TagPropertyInfoDto();
                }
                TagProperty.Save(locusInfoDto.TagProperty);
            }
            if (GraphProperty != null)
            {
                if (locusInfoDto.GraphProperty == null)
                {
                    locusInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(locusInfoDto.GraphProperty);
            }
            if (DisplaySettings != null)
            {
                if (locusInfoDto.DisplaySettings == null)
                {
                    locusInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(locusInfoDto.DisplaySettings);
            }
            // The base class writes its shared fields after all parts. Unlike the
            // calendar-and-time model, no Version is stamped here.
            base.Save(locusInfoDto);

            // Returning the DTO that was passed in lets a caller create and fill one in a single
            // expression, such as Save(new LocusInfoDto()).
            return locusInfoDto;
        }
        #endregion
    }
}
