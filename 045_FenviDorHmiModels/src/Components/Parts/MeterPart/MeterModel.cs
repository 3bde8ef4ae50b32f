/*
 * Holds the editable state of a meter component and converts it to and from MeterInfoDto. Load
 * builds a model from a DTO and upgrades version-0 data, which lacks a dynamic graph. Save writes
 * every present part back and stamps the DTO as version 1. The explicit IMeterModel members expose
 * three of the parts through their interface types, and the address provider, checker and location
 * manager work on those three.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Components.Graphicses;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart
{
    [Serializable]
    public class MeterModel : ComponentBaseModel, IMeterModel
    {
        /// <summary>
        /// Position is read from the display settings, so DisplaySettings must be set before this
        /// is read. Load leaves DisplaySettings null when the DTO has none.
        /// </summary>
        public override FenviDor.Hmi.Components.IGraphicPosition Position
        {
            get
            {
                return DisplaySettings.Position;
            }
        }

        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        public MeterNormalModel MeterNormalInfo { get; set; }

        public MeterScaleAndMarkModel MeterScaleAndMarkInfo { get; set; }

        /// <summary>
        /// Save writes this part without a null check, so it must be set before Save is called.
        /// Load sets it whenever the DTO carries DynamicGraphInfo, and the version-0 upgrade makes
        /// sure old data carries one.
        /// </summary>
        [NotNull]
        public DynamicGraphModel DynamicGraphInfo { get; set; }

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Meter; }
        }

        #region Load
        [NotNull]
        public static MeterModel Load(MeterInfoDto meterInfoDto)
        {
            if (meterInfoDto == null) { throw new ArgumentNullException("meterInfoDto"); }

            MeterModel result = new MeterModel();
            result.LoadCore(meterInfoDto);
            return result;
        }

        private void LoadCore(MeterInfoDto meterInfoDto)
        {
            // v0 -> v1において、DynamicGraphが新たに追加されたため、nullの場合は
            // DynamicGraphを新規に作る
            if (meterInfoDto.Version < 1)
            {
                // The DTO passed in is changed in place, so the caller's object also holds the new
                // dynamic graph afterwards. For a Version 0 DTO, that graph has a word control
                // address and the Meter component type.
                meterInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Meter
                };
            }

            // Each part is loaded only when the DTO has it. A missing part leaves the property
            // null; no default part is built.
            if (meterInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(
                    meterInfoDto.DisplaySettings, false);
            }

            if (meterInfoDto.MeterNormalInfo != null)
            {
                MeterNormalInfo = MeterNormalModel.Load(meterInfoDto.MeterNormalInfo);
            }

            if (meterInfoDto.MeterScaleAndMarkInfo != null)
            {
                MeterScaleAndMarkInfo = MeterScaleAndMarkModel.Load(meterInfoDto.MeterScaleAndMarkInfo);
            }

            if (meterInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(meterInfoDto.DynamicGraphInfo);
            }

            // The shared base data is loaded last, after the meter's own parts.
            base.LoadCore(meterInfoDto);
        }
        #endregion // Load

        #region Save
        /// <summary>
        /// Fills the given DTO instead of making a new one, and returns it. A sub-DTO is created
        /// only where the model has the part and the DTO lacks it, so an existing sub-DTO is
        /// updated in place. A part the model lacks leaves the DTO's data for it untouched.
        /// </summary>
        public MeterInfoDto Save(MeterInfoDto meterInfoDto)
        {
            if (meterInfoDto == null) { throw new ArgumentNullException("meterInfoDto"); }

            if (DisplaySettings != null)
            {
                if (meterInfoDto.DisplaySettings == null)
                {
                    meterInfoDto.DisplaySettings = new FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(meterInfoDto.DisplaySettings);
            }

            if (MeterNormalInfo != null)
            {
                if (meterInfoDto.MeterNormalInfo == null)
                {
                    meterInfoDto.MeterNormalInfo = new MeterNormalInfoDto();
                }
                MeterNormalInfo.Save(meterInfoDto.MeterNormalInfo);
            }

            if (MeterScaleAndMarkInfo != null)
            {
                if (meterInfoDto.MeterScaleAndMarkInfo == null)
                {
                    meterInfoDto.MeterScaleAndMarkInfo = new MeterScaleAndMarkInfoDto();
                }
                MeterScaleAndMarkInfo.Save(meterInfoDto.MeterScaleAndMarkInfo);
            }

            // The dynamic graph is always written, creating an empty DTO when needed, unlike the
            // three optional parts above.
            if (meterInfoDto.DynamicGraphInfo == null)
            {
                meterInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }
            DynamicGraphInfo.Save(meterInfoDto.DynamicGraphInfo);

            // Version 1 marks the DTO as already holding a dynamic graph, so a later Load skips
            // the version-0 upgrade.
            meterInfoDto.Version = 1;

            base.Save(meterInfoDto);

            return meterInfoDto;
        }

        #endregion // Save

        #region IMeterModel メンバ

        /// <summary>
        /// These explicit members return the same objects as the public properties, typed as
        /// interfaces for code that only sees IMeterModel.
        /// </summary>
        FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition.IDisplaySettingsWithConditionModel IMeterModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal.IMeterNormalModel IMeterModel.MeterNormalInfo
        {
            get { return MeterNormalInfo; }
        }

        FenviDor.Hmi.Components.Graphicses.DynamicGraph.IDynamicGraphModel IMeterModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        #endregion
    }
}
