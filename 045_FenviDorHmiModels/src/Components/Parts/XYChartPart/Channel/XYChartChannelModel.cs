/*
 * Holds an XY chart channel's list of setting models and converts it to and from
 * XYChartChannelInfoDto. Load builds a fresh model and fills it from the DTO. Save writes the list
 * back, creating a new ChannelSettingInfoDto for each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel
{
    [Serializable]
    public class XYChartChannelModel : ModelBaseModel, IXYChartChannelModel
    {
        #region Public Properties

        public List<ChannelSettingModel> ChannelSettingInfos { get; set; }

        /// <summary>
        /// This explicit interface view exposes the same list as a read-only sequence to callers
        /// that go through IXYChartChannelModel.
        /// </summary>
        IEnumerable<IChannelSettingModel> IXYChartChannelModel.ChannelSettingInfos { get { return ChannelSettingInfos; } }

        #endregion
        #region Load/Save

        [NotNull]
        public static XYChartChannelModel Load([NotNull]XYChartChannelInfoDto xYChartChannelInfoDto)
        {
            if (xYChartChannelInfoDto == null) throw new ArgumentNullException("xYChartChannelInfoDto");

            var model = new XYChartChannelModel();
            model.LoadCore(xYChartChannelInfoDto);
            return model;
        }

        private void LoadCore(XYChartChannelInfoDto xYChartChannelInfoDto)
        {
            // A null DTO list leaves ChannelSettingInfos null rather than empty.
            if (xYChartChannelInfoDto.ChannelSettingInfos != null)
                this.ChannelSettingInfos = xYChartChannelInfoDto.ChannelSettingInfos.Select(ChannelSettingModel.Load).ToList();
        }

        public void Save([NotNull]XYChartChannelInfoDto xYChartChannelInfoDto)
        {
            if (xYChartChannelInfoDto == null) throw new ArgumentNullException("xYChartChannelInfoDto");

            // A null list leaves the DTO's list as it was. Otherwise the DTO gets a new list in
            // the same order, and any previous list is discarded.
            if (ChannelSettingInfos != null)
            {
                xYChartChannelInfoDto.ChannelSettingInfos = ChannelSettingInfos.Select(t =>
                    {
                        var dto = new ChannelSettingInfoDto();
                        t.Save(dto);
                        return dto;
                    }).ToList();
            }
        }

        #endregion
    }
}
