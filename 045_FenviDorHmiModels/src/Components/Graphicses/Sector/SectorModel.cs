/*
 * Holds the editable state of a sector graphic as four optional parts (normal info, lamp, dynamic
 * graph and display setting) and converts it from and to its SectorInfoDto. Load builds each part
 * only when the DTO carries that section, then lets the base class load its shared fields. Save
 * mirrors this: it creates any missing DTO section before filling it and finishes with the base
 * class. Lamp, DynamicGraph and DisplaySetting return the same part objects, so the address
 * provider, checker and location manager work on the live model.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Components.Graphicses.Sector;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;

namespace FenviDor.Hmi.Models.Components.Graphicses.Sector
{
    [Serializable]
    public class SectorModel : VectorComponentBaseModel, ISectorModel
    {
        public override GraphicType GraphicType
        {
            get
            {
                return GraphicTypes.Sector;
            }
        }

        /// <summary>
        /// Reads through NormalInfo, so it needs NormalInfo to be set; Load leaves it null when the
        /// DTO has no normal section.
        /// </summary>
        public override Hmi.Components.IGraphicPosition Position
        {
            get { return NormalInfo.Position; }
        }

        public SectorNormalModel NormalInfo { get; set; }
        public LampForClosedGraphModel LampInfo { get; set; }
        public DynamicGraphModel DynamicGraphInfo { get; set; }
        public DisplaySettingModel DisplayInfo { get; set; }

        [NotNull]
        public static SectorModel Load(SectorInfoDto sectorInfoDto)
        {
            #region Contracts
            
            if (sectorInfoDto == null)
            {
                throw new ArgumentNullException("sectorInfoDto");
            }

            #endregion

            var model = new SectorModel();
            model.LoadCore(sectorInfoDto);
            return model;
        }

        /// <summary>
        /// Parts absent from the DTO are left unset, which for a fresh model from Load means null.
        /// The interface accessors then return null as well.
        /// </summary>
        private void LoadCore(SectorInfoDto sectorInfoDto)
        {
            if (sectorInfoDto.NormalInfo != null)
            {
                NormalInfo = SectorNormalModel.Load(sectorInfoDto.NormalInfo);
            }
            if (sectorInfoDto.LampInfo != null)
            {
                LampInfo = LampForClosedGraphModel.Load(sectorInfoDto.LampInfo);
            }
            if (sectorInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(sectorInfoDto.DynamicGraphInfo);
            }
            if (sectorInfoDto.DisplayInfo != null)
            {
                DisplayInfo = DisplaySettingModel.Load(sectorInfoDto.DisplayInfo);
            }

            base.LoadCore(sectorInfoDto);
        }

        /// <summary>
        /// Writes into the caller's DTO and returns that same instance. A part that is null is
        /// skipped, so its existing DTO section, if any, stays unchanged.
        /// </summary>
        public SectorInfoDto Save(SectorInfoDto sectorInfoDto)
        {
            #region Contracts

            if (sectorInfoDto == null)
            {
                throw new ArgumentNullException("sectorInfoDto");
            }

            #endregion

            if (NormalInfo != null)
            {
                if (sectorInfoDto.NormalInfo == null)
                {
                    sectorInfoDto.NormalInfo = new SectorNormalInfoDto();
                }
                NormalInfo.Save(sectorInfoDto.NormalInfo);
            }

            if (LampInfo != null)
            {
                if (sectorInfoDto.LampInfo == null)
                {
                    sectorInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                LampInfo.Save(sectorInfoDto.LampInfo);
            }

            if (DynamicGraphInfo != null)
            {
                if (sectorInfoDto.DynamicGraphInfo == null)
                {
                    sectorInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(sectorInfoDto.DynamicGraphInfo);
            }

            if (DisplayInfo != null)
            {
                if (sectorInfoDto.DisplayInfo == null)
                {
                    sectorInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                DisplayInfo.Save(sectorInfoDto.DisplayInfo);
            }
            
            // Base fields are written after the parts, in the same order Load reads them.
            base.Save(sectorInfoDto);
            return sectorInfoDto;
        }

        public ILampForClosedGraphModel Lamp
        {
            get { return LampInfo; }
        }
        public IDynamicGraphModel DynamicGraph
        {
            get { return DynamicGraphInfo; }
        }
        public IDisplaySettingModel DisplaySetting
        {
            get { return DisplayInfo; }
        }
    }
}
