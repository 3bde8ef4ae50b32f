/*
 * Represents one data-source entry of a trend chart channel: an integer id plus its channel items.
 * TrendChartChannelInfo picks the entry whose id equals its own DataSourceSeqId. Entries start
 * with id -1 and an empty item collection. FetchAsChild loads them from a DTO and Save writes them
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Model;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// Exposes its items to the model interface as ITrendChartDataSourceChannelModel.
    /// </summary>
    [Serializable]
    public class TrendChartDataSourceChannelInfo : XmlModelBase<TrendChartDataSourceChannelInfo>,
        ITrendChartDataSourceChannelModel
    {

        /// <summary>
        /// 数据样本ID
        /// </summary>
        public static readonly PropertyInfo<int> DataSourceIdProperty = RegisterProperty<int>(c => c.DataSourceId);

        /// <summary>
        /// Set to -1 on creation; the parent compares this value with its DataSourceSeqId to find
        /// the active entry.
        /// </summary>
        public int DataSourceId
        {
            get { return GetProperty(DataSourceIdProperty); }
            set { SetProperty(DataSourceIdProperty, value); }
        }

        /// <summary>
        /// 数据通道集合
        /// </summary>
        public static readonly PropertyInfo<TrendChartChannelItemInfoCollection> ChannelItemInfoCollectionProperty = RegisterProperty<TrendChartChannelItemInfoCollection>(c => c.ChannelItemInfoCollection);

        /// <summary>
        /// The items counted when sizing the parent's hidden register and checked by its
        /// channel-selection rule.
        /// </summary>
        public TrendChartChannelItemInfoCollection ChannelItemInfoCollection
        {
            get { return GetProperty(ChannelItemInfoCollectionProperty); }
            set { SetProperty(ChannelItemInfoCollectionProperty, value); }
        }

        /// <summary>
        /// Presents the concrete item collection as a sequence of ITrendChartChannelItemModel.
        /// </summary>
        IEnumerable<ITrendChartChannelItemModel> ITrendChartDataSourceChannelModel.ChannelItemInfoCollection
        {
            get { return ChannelItemInfoCollection; }
        }

        /// <summary>
        /// Checks are bypassed so setting the defaults raises no rules or notifications.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                DataSourceId = -1;
                ChannelItemInfoCollection = TrendChartChannelItemInfoCollection.CreateAsChild();

            }
            base.Child_Create();
        }

        /// <summary>
        /// Unlike TrendChartChannelInfo, the parameterless constructor is public.
        /// </summary>
        public TrendChartDataSourceChannelInfo()
        {
        }

        #region 数据传输

        /// <summary>
        /// 获取集合
        /// </summary>
        /// <param name="trendChartDataSourceChannelInfoDto">数据传输对象</param>
        /// <returns>数据</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static TrendChartDataSourceChannelInfo FetchAsChild(TrendChartDataSourceChannelInfoDto trendChartDataSourceChannelInfoDto)
        {
            // The data portal calls Child_Fetch with this DTO.
            return DataPortal.FetchChild<TrendChartDataSourceChannelInfo>(trendChartDataSourceChannelInfoDto);
        }

        /// <summary>
        /// 获取集合
        /// </summary>
        /// <param name="trendChartDataSourceChannelInfoDto">数据传输对象</param>
        /// <exception cref="ArgumentNullException">trendChartDataSourceChannelInfoDto</exception>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(TrendChartDataSourceChannelInfoDto trendChartDataSourceChannelInfoDto)
        {
            // A null DTO throws.
            if (trendChartDataSourceChannelInfoDto == null)
                throw new ArgumentNullException("trendChartDataSourceChannelInfoDto");
            using (BypassPropertyChecks)
            {
                DataSourceId = trendChartDataSourceChannelInfoDto.DataSourceId;
                // When the DTO has no item list, the collection is not assigned and stays unset.
                if (trendChartDataSourceChannelInfoDto.ChannelItemInfoCollection != null)
                {
                    ChannelItemInfoCollection = TrendChartChannelItemInfoCollection.FetchAsChild(
                            trendChartDataSourceChannelInfoDto.ChannelItemInfoCollection);
                }
            }
        }

        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="trendChartDataSourceChannelInfoDto">数据传输对象</param>
        public void Save(TrendChartDataSourceChannelInfoDto trendChartDataSourceChannelInfoDto)
        {
            // A null DTO throws.
            if (trendChartDataSourceChannelInfoDto == null)
                throw new ArgumentNullException("trendChartDataSourceChannelInfoDto");
            trendChartDataSourceChannelInfoDto.DataSourceId = DataSourceId;
            // A null item collection is skipped; otherwise a missing DTO list is created with
            // matching capacity before the items save into it.
            if (ChannelItemInfoCollection != null)
            {
                if (trendChartDataSourceChannelInfoDto.ChannelItemInfoCollection == null)
                    trendChartDataSourceChannelInfoDto.ChannelItemInfoCollection = new List<TrendChartChannelItemInfoDto>(ChannelItemInfoCollection.Count);
                ChannelItemInfoCollection.Save(trendChartDataSourceChannelInfoDto.ChannelItemInfoCollection);
            }
        }

        #endregion 数据传输
    }
}
