/*
 * Holds a trend chart's channel configuration: which data source it draws from, the channel groups
 * for each data source, an optional hidden-channel register address and the per-pipe count. Load
 * copies a transfer object into a new model after upgrading older versions, and some of those
 * steps read the currently open project through HmiServices. Save writes the fields back and
 * stamps version 3.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    [Serializable]
    public class TrendChartChannelModel : ModelBaseModel, ITrendChartChannelModel
    {
        /// <summary>
        /// DataSourceId is the data sample looked up for EachPipeNum during the upgrade.
        /// DataSourceSeqId selects the channel group whose DataSourceId matches it.
        /// </summary>
        public Guid DataSourceId { get; set; }
        public int DataSourceSeqId { get; set; }

        public List<TrendChartDataSourceChannelModel> DataSourceChannelInfoCollection { get; set; }

        public bool UseHiddenReg { get; set; }

        public AddressModel ChannelHiddenAddress { get; set; }

        public int EachPipeNum { get; set; }

        #region ITrendChartChannelModel

        IEnumerable<ITrendChartDataSourceChannelModel> ITrendChartChannelModel.DataSourceChannelInfoCollection
        {
            get { return DataSourceChannelInfoCollection; }
        }

        IWritableAddress ITrendChartChannelModel.ChannelHiddenAddress
        {
            get { return ChannelHiddenAddress; }
        }

        #endregion

        [NotNull]
        public static TrendChartChannelModel Load([NotNull] TrendChartChannelInfoDto trendChartChannelInfoDto)
        {
            if (trendChartChannelInfoDto == null)
            {
                throw new ArgumentNullException(nameof(trendChartChannelInfoDto));
            }
            var model = new TrendChartChannelModel();
            model.LoadCore(trendChartChannelInfoDto);
            return model;
        }

        /// <summary>
        /// The upgrade steps write into the passed DTO before its values are copied, so the
        /// caller's object keeps the filled defaults.
        /// </summary>
        private void LoadCore(TrendChartChannelInfoDto trendChartChannelInfoDto)
        {
            if (trendChartChannelInfoDto.Version < 1)
            {
                trendChartChannelInfoDto.UseHiddenReg = false;
                trendChartChannelInfoDto.ChannelHiddenAddress = AddressInfoDto.GetWordAddress();
            }

            DataSourceId = trendChartChannelInfoDto.DataSourceId;
            DataSourceSeqId = trendChartChannelInfoDto.DataSourceSeqId;
            if (trendChartChannelInfoDto.DataSourceChannelInfoCollection != null)
            {
                DataSourceChannelInfoCollection =
                    trendChartChannelInfoDto.DataSourceChannelInfoCollection.Select(
                        TrendChartDataSourceChannelModel.Load).ToList();
            }
            UseHiddenReg = trendChartChannelInfoDto.UseHiddenReg;
            ChannelHiddenAddress = AddressModel.Load(trendChartChannelInfoDto.ChannelHiddenAddress);

            // For objects below version 2 with the hidden register on, the hidden address's word
            // count is recomputed to fit one bit per channel of the active group. A label address
            // is first resolved to its labeled address, which must exist in the current project's
            // label service or First throws.
            if (trendChartChannelInfoDto.Version < 2 && UseHiddenReg)
            {
                //转换默认的隐藏通道地址。
                var dataType = !ChannelHiddenAddress.IsLabelAddress ? ChannelHiddenAddress : HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.Labels.First(t => t.Id == ChannelHiddenAddress.AddressLabelId).Address;
                var m = AddressHelper.GetRegister(dataType, HmiServices.ProjectService.CurrentProject.Services.DeviceService).AddressWidth == AddressWidthType.Word ? 16 : 32;
                // First throws when no group has a DataSourceId equal to DataSourceSeqId.
                var count = DataSourceChannelInfoCollection.First(t => t.DataSourceId == DataSourceSeqId).ChannelItemInfoCollection.Count;
                // The division rounds up. With 16-bit word registers, 20 channels give 20/16 = 1
                // remainder 4, so 2 words; 32 channels on a 32-bit register give exactly 1.
                var wordCount = count%m == 0 ? count/m : count/m + 1;
                ChannelHiddenAddress.WordCount = wordCount;
            }

            // Below version 3, EachPipeNum comes from the data sample matching DataSourceId. It
            // takes the serial channel config's value when the sample uses serial addresses and
            // the non-serial one otherwise. It is 1 when no sample is found or no project is open.
            if (trendChartChannelInfoDto.Version < 3)
            {
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    var dataSampleInfoByDataSampleId =
                        HmiServices.ProjectService.CurrentProject.Services.DataSampleService.GetDataSampleInfoByDataSampleId(
                            DataSourceId);
                    trendChartChannelInfoDto.EachPipeNum = dataSampleInfoByDataSampleId == null
                        ? 1
                        : dataSampleInfoByDataSampleId.PropertyInfo.UseSerialAddress
                            ? dataSampleInfoByDataSampleId.ChannelConfigInfo.EachPipeNum
                            : dataSampleInfoByDataSampleId.NonSerialInfo.EachPipeNum;

                }
                else
                {
                    trendChartChannelInfoDto.EachPipeNum = 1;
                }
            }

            this.EachPipeNum = trendChartChannelInfoDto.EachPipeNum;
        }

        /// <summary>
        /// Channel groups are rebuilt as new DTOs that replace the DTO's list; a null model
        /// collection leaves that list unchanged. ChannelHiddenAddress is saved without a null
        /// check, which Load satisfies by always assigning it. Stamping version 3 makes a later
        /// Load skip every upgrade step.
        /// </summary>
        public void Save(TrendChartChannelInfoDto trendChartChannelInfoDto)
        {
            if (trendChartChannelInfoDto == null)
            {
                throw new ArgumentNullException(nameof(trendChartChannelInfoDto));
            }

            trendChartChannelInfoDto.DataSourceId = DataSourceId;
            trendChartChannelInfoDto.DataSourceSeqId = DataSourceSeqId;
            if (DataSourceChannelInfoCollection != null)
            {
                trendChartChannelInfoDto.DataSourceChannelInfoCollection =
                    DataSourceChannelInfoCollection.Select(t =>
                                                           {
                                                               var dataSourceChannelInfoDto =
                                                                   new TrendChartDataSourceChannelInfoDto();
                                                               t.Save(dataSourceChannelInfoDto);
                                                               return dataSourceChannelInfoDto;
                                                           }).ToList();
            }
            trendChartChannelInfoDto.UseHiddenReg = UseHiddenReg;
            if (trendChartChannelInfoDto.ChannelHiddenAddress == null)
            {
                trendChartChannelInfoDto.ChannelHiddenAddress = new AddressInfoDto();
            }
            ChannelHiddenAddress.Save(trendChartChannelInfoDto.ChannelHiddenAddress);

            trendChartChannelInfoDto.EachPipeNum = EachPipeNum;
            trendChartChannelInfoDto.Version = 3;
        }
    }
}
