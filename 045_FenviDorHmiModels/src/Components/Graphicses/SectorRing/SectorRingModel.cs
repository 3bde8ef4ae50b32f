/*
 * Models a sector ring graphic. It holds normal-info, lamp, dynamic-graph and display-setting
 * parts and converts them to and from SectorRingInfoDto, handling the base vector component's data
 * last in both directions. The Lamp, DynamicGraph and DisplaySetting properties return the same
 * part objects under interface types, and those are the names the sector ring's address provider,
 * checker and location manager use. GraphicType is fixed to GraphicTypes.SectorRing, and Position
 * is read from the normal info.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.SectorRing
{
    [Serializable]
    public class SectorRingModel : VectorComponentBaseModel, ISectorRingModel
    {
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.SectorRing; }
        }

        /// <summary>
        /// Reads through to NormalInfo, so NormalInfo must be set before Position is read. A model
        /// loaded from a DTO without normal info throws NullReferenceException here.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return NormalInfo.Position; }
        }

        public SectorRingNormalModel NormalInfo
        {
            get;
            set;
        }

        public LampForClosedGraphModel LampInfo
        {
            get;
            set;
        }

        public DynamicGraphModel DynamicGraphInfo
        {
            get;
            set;
        }

        public DisplaySettingModel DisplayInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Throws on a null DTO. Otherwise it returns a new model filled by LoadCore.
        /// </summary>
        [NotNull]
        public static SectorRingModel Load(SectorRingInfoDto sectorRingInfoDto)
        {
            #region Contracts

            if (sectorRingInfoDto == null)
            {
                throw new ArgumentNullException("sectorRingInfoDto");
            }

            #endregion

            var sectorRingModel = new SectorRingModel();
            sectorRingModel.LoadCore(sectorRingInfoDto);
            return sectorRingModel;
        }

        /// <summary>
        /// A null DTO part leaves the matching property null. The base class's LoadCore runs only
        /// after all four parts are loaded.
        /// </summary>
        private void LoadCore(SectorRingInfoDto sectorRingInfoDto)
        {
            if (sectorRingInfoDto.NormalInfo != null)
            {
                NormalInfo = SectorRingNormalModel.Load(sectorRingInfoDto.NormalInfo);
            }
            if (sectorRingInfoDto.LampInfo != null)
            {
                LampInfo = LampForClosedGraphModel.Load(sectorRingInfoDto.LampInfo);
            }
            if (sectorRingInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(sectorRingInfoDto.DynamicGraphInfo);
            }
            if (sectorRingInfoDto.DisplayInfo != null)
            {
                DisplayInfo = DisplaySettingModel.Load(sectorRingInfoDto.DisplayInfo);
            }
            base.LoadCore(sectorRingInfoDto);
        }

        /// <summary>
        /// Fills the caller's DTO in place and returns that same instance. For each part that is
        /// set, the DTO's existing part is reused, or created if missing, and then overwritten. A
        /// part that is null leaves the DTO's part as it was. base.Save runs after the parts, so
        /// the base data is written last.
        /// </summary>
        public SectorRingInfoDto Save(SectorRingInfoDto sectorRingInfoDto)
        {
            #region Contracts

            if (sectorRingInfoDto == null)
            {
                throw new ArgumentNullException("sectorRingInfoDto");
            }

            #endregion

            if (NormalInfo != null)
            {
                if (sectorRingInfoDto.NormalInfo == null)
                {
                    sectorRingInfoDto.NormalInfo = new SectorRingNormalInfoDto();
                }
                NormalInfo.Save(sectorRingInfoDto.NormalInfo);
            }
            if (LampInfo != null)
            {
                if (sectorRingInfoDto.LampInfo == null)
                {
                    sectorRingInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                LampInfo.Save(sectorRingInfoDto.LampInfo);
            }
            if (DynamicGraphInfo != null)
            {
                if (sectorRingInfoDto.DynamicGraphInfo == null)
                {
                    sectorRingInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(sectorRingInfoDto.DynamicGraphInfo);
            }
            if (DisplayInfo != null)
            {
                if (sectorRingInfoDto.DisplayInfo == null)
                {
                    sectorRingInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                DisplayInfo.Save(sectorRingInfoDto.DisplayInfo);
            }
            base.Save(sectorRingInfoDto);
            return sectorRingInfoDto;
        }

        /// <summary>
        /// Lamp, DynamicGraph and DisplaySetting return the very objects held in LampInfo,
        /// DynamicGraphInfo and DisplayInfo, so a change made through either name is seen through
        /// the other.
        /// </summary>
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
