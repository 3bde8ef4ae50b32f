/*
 * Models a pie chart component as five sections: normal settings, background and border, graph
 * properties, dynamic graph and display settings. Load builds a model from a PieChartDto, creating
 * each section only when its dto part is present, and then lets the base class load the shared
 * component data. Save writes the sections back into a dto passed in by the caller, returns that
 * same dto and calls the base save last. The interface members expose the concrete sections under
 * their interface types, and the component's position is read from the display settings.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    [Serializable]
    public class PieChartModel : ComponentBaseModel, IPieChartModel
    {
        #region 属性

        /// <summary>
        /// 常规设置
        /// </summary>
        public PieChartNormalModel NormalSettings { get; set; }

        /// <summary>
        /// 背景和边框
        /// </summary>
        public PieChartBackgroundAndBorderModel BackgroundAndBorder { get; set; }

        /// <summary>
        /// 属性
        /// </summary>
        public PieChartGraphPropertyModel GraphProperty { get; set; }
        public DynamicGraphModel DynamicGraphInfo { get; set; }

        /// <summary>
        /// 图表-显示状态条件
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        #endregion

        #region 业务逻辑

        /// <summary>
        /// 加载Load值
        /// </summary>
        public static PieChartModel Load([NotNull] PieChartDto pieChartDto)
        {
            // Load rejects a null dto with ArgumentNullException; LoadCore itself does not check.
            if (pieChartDto == null)
            {
                throw new ArgumentNullException("pieChartDto");
            }

            var pieChartModel = new PieChartModel();
            pieChartModel.LoadCore(pieChartDto);
            return pieChartModel;
        }

        /// <summary>
        /// A section whose dto part is null is not created and its property stays null; the base
        /// class loads after all sections.
        /// </summary>
        private void LoadCore([NotNull] PieChartDto pieChartDto)
        {
            if (pieChartDto.NormalSettings != null)
            {
                NormalSettings = new PieChartNormalModel(pieChartDto.NormalSettings);
            }

            if (pieChartDto.BackgroundAndBorder != null)
            {
                BackgroundAndBorder = new PieChartBackgroundAndBorderModel(pieChartDto.BackgroundAndBorder);
            }

            if (pieChartDto.GraphProperty != null)
            {
                GraphProperty = new PieChartGraphPropertyModel(pieChartDto.GraphProperty);
            }

            if (pieChartDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(pieChartDto.DynamicGraphInfo);
            }

            if (pieChartDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(pieChartDto.DisplaySettings, false);
            }

            base.LoadCore(pieChartDto);
        }

        /// <summary>
        /// Dynamic graph and display settings are saved into the dto's existing objects, created
        /// when absent, while the other three sections replace their dto parts with new dtos from
        /// SaveTo.
        /// </summary>
        public PieChartDto Save([NotNull] PieChartDto pieChartDto)
        {
            if (DynamicGraphInfo != null)
            {
                if (pieChartDto.DynamicGraphInfo == null)
                {
                    pieChartDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }

                DynamicGraphInfo.Save(pieChartDto.DynamicGraphInfo);
            }

            if (DisplaySettings != null)
            {
                if (pieChartDto.DisplaySettings == null)
                {
                    pieChartDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(pieChartDto.DisplaySettings);
            }

            // These three sections are used without a null check, so each must be set before Save
            // is called.
            pieChartDto.NormalSettings = NormalSettings.SaveTo();
            pieChartDto.BackgroundAndBorder = BackgroundAndBorder.SaveTo();
            pieChartDto.GraphProperty = GraphProperty.SaveTo();

            // The base class writes its shared component data into the same dto after the
            // sections.
            base.Save(pieChartDto);

            return pieChartDto;
        }

        #endregion

        #region 接口实现

        /// <summary>
        /// The graphic type is fixed for this class and does not depend on loaded data.
        /// </summary>
        public override GraphicType GraphicType { get { return GraphicTypes.PieChart; } }
        /// <summary>
        /// The position belongs to the display-settings section, so reading it requires
        /// DisplaySettings to be set.
        /// </summary>
        public override IGraphicPosition Position { get { return DisplaySettings.Position; } }

        /// <summary>
        /// Each explicit member returns the concrete section under its interface type, so both
        /// views share one object.
        /// </summary>
        IPieChartNormalModel IPieChartModel.NormalSettings
        {
            get { return NormalSettings; }
        }

        IPieChartBackgroundAndBorderModel IPieChartModel.BackgroundAndBorder
        {
            get { return BackgroundAndBorder; }
        }

        IPieChartGraphPropertyModel IPieChartModel.GraphProperty
        {
            get { return GraphProperty; }
        }

        IDynamicGraphModel IPieChartModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        IDisplaySettingsWithConditionModel IPieChartModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        #endregion
    }
}
