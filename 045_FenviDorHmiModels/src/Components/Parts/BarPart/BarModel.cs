/*
 * Holds the editable model of a bar component and converts it to and from BarInfoDto. Load creates
 * an empty model and fills each section (scale and marks, extension, display settings, generic
 * settings, dynamic graph) only when the DTO carries it, then lets the base class load its shared
 * fields. Save writes the sections back into a caller-supplied DTO, creating missing child DTOs,
 * stamps version 1 and calls the base save. The explicit IBarModel members expose the same
 * sections through interfaces, which the bar checker, address provider and location manager read.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Models.HMI;
using Csla;

namespace FenviDor.Hmi.Models.Components.Parts.BarPart
{
    /// <summary>
    /// 柱Model
    /// </summary>
    [Serializable]
    public class BarModel : ComponentBaseModel, IBarModel
    {
        #region ICanvasComponentNormalModel

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Bar; }
        }

        public BarScaleAndMarkModel BarScaleAndMarkInfo { get; set; }

        /// <summary>
        /// 扩展信息。
        /// </summary>
        public BarExtensionalModel Extensional { get; set; }

        /// <summary>
        /// This delegates to the display settings, so it needs DisplaySettings to be set. Load sets
        /// it only when the DTO has display settings.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        #endregion

        #region IBarMOdel

        /// <summary>
        /// Barmodel类的构造函数
        /// </summary>
        [NotNull]
        public static BarModel Load(BarInfoDto barInfoDto)
        {
            if (barInfoDto == null)
            {
                throw new ArgumentNullException("barInfoDto");
            }
            BarModel barModel = new BarModel();
            barModel.LoadCore(barInfoDto);
            return barModel;
        }

        /// <summary>
        /// 转换方法，将BarInfoDto转换为BarModel
        /// </summary>
        private void LoadCore(BarInfoDto barInfoDto)
        {
            // A DTO with a version below 1 gets a default dynamic graph with a word control
            // address and the bar component type. This replaces whatever DynamicGraphInfo it held,
            // so the step below always has a graph to load. The passed DTO itself is changed.
            if (barInfoDto.Version < 1)
            {
                barInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Bar
                };
            }
            // Sections absent from the DTO stay null in the model rather than getting defaults.
            if (barInfoDto.BarScaleAndMarkInfo != null)
            {
                BarScaleAndMarkInfo = BarScaleAndMarkModel.Load(barInfoDto.BarScaleAndMarkInfo);
            }
            if (barInfoDto.Extensional != null)
            {
                Extensional = BarExtensionalModel.Load(barInfoDto.Extensional);
            }
            if (barInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(barInfoDto.DisplaySettings, false);
            }
            if (barInfoDto.Generic != null)
            {
                Generic = BarGenericModel.Load(barInfoDto.Generic);
            }
            if (barInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(barInfoDto.DynamicGraphInfo);
            }
            base.LoadCore(barInfoDto);
        }

        /// <summary>
        /// Hides the base Save with a typed version that returns the same DTO it was given. A null
        /// section in the model leaves the matching DTO section untouched, so saving into a DTO
        /// that already holds data keeps that data for sections the model lacks.
        /// </summary>
        public new BarInfoDto Save(BarInfoDto barInfoDto)
        {
            if (barInfoDto == null)
            {
                throw new ArgumentNullException("barInfoDto");
            }
            if (BarScaleAndMarkInfo != null)
            {
                if (barInfoDto.BarScaleAndMarkInfo == null)
                {
                    barInfoDto.BarScaleAndMarkInfo = new BarScaleAndMarkInfoDto();
                }
                BarScaleAndMarkInfo.Save(barInfoDto.BarScaleAndMarkInfo);
            }
            if (Extensional != null)
            {
                if (barInfoDto.Extensional == null)
                {
                    barInfoDto.Extensional = new BarExtensionalInfoDto();
                }
                Extensional.Save(barInfoDto.Extensional);
            }
            if (DisplaySettings != null)
            {
                if (barInfoDto.DisplaySettings == null)
                {
                    barInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(barInfoDto.DisplaySettings);
            }
            if (Generic != null)
            {
                if (barInfoDto.Generic == null)
                {
                    barInfoDto.Generic = new BarGenericInfoDto();
                }
                Generic.Save(barInfoDto.Generic);
            }
            if (DynamicGraphInfo != null)
            {
                if (barInfoDto.DynamicGraphInfo == null)
                {
                    barInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(barInfoDto.DynamicGraphInfo);
            }
            // Marks the DTO as current so a later Load skips the legacy dynamic-graph default. For
            // example, a DTO loaded at version 0 and then saved comes back at version 1 carrying
            // the generated graph.
            barInfoDto.Version = 1;
            base.Save(barInfoDto);
            return barInfoDto;
        }

        #endregion

        #region IBarSetting

        /// <summary>
        /// Barsetting
        /// </summary>
        public BarGenericModel Generic { get; set; }

        /// <summary>
        /// The interface member name is used as spelled; it returns the Extensional property.
        /// </summary>
        IBarExtensionalModel IBarModel.BarExtebsuonal
        {
            get { return Extensional; }
        }

        IBarGenericModel IBarModel.Generic
        {
            get { return Generic; }
        }

        public DynamicGraphModel DynamicGraphInfo{ get; set; }

        IDynamicGraphModel IBarModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        IDisplaySettingsWithConditionModel IBarModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        #endregion
    }
}
