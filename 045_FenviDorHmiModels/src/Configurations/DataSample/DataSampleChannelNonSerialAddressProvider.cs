/*
 * Exposes the addresses in a non-serial channel list to address search and replace. GetAddresses
 * yields each channel's address. FindAddressesCore tags every match with a location made of the
 * channel index plus NonSerialAddress. ReplaceAddressCore resolves such a location back to the
 * address through DataSampleChannelNonSerialLocationManager and passes it to the replace options.
 * The location built here must keep the same frame order that manager dequeues, or replace cannot
 * find what search reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样非串口通道地址提供器
    /// </summary>
    public class DataSampleChannelNonSerialAddressProvider : AddressProvider
    {
        /// <summary>
        /// The model
        /// </summary>
        private readonly IDataSampleChannelNonSerialModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSampleChannelNonSerialAddressProvider"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DataSampleChannelNonSerialAddressProvider([NotNull]IDataSampleChannelNonSerialModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// 获取提供器包含所有可写地址集合。
        /// </summary>
        /// <returns>提供器包含所有可写地址集合。</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The projection is lazy, so ChannelInfos is read when the caller enumerates, not when
            // this method returns.
            return _model.ChannelInfos.Select(item => item.Address);
        }

        /// <summary>
        /// 核心：查找满足条件的地址集合。
        /// </summary>
        /// <param name="parentLocation">根位置</param>
        /// <param name="filter">查找的过滤条件</param>
        /// <returns>
        /// 满足条件的地址集合。
        /// </returns>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // The channel list is copied once so that loop index i is the same position the
            // location manager later reads from its own copy of ChannelInfos.
            var models = _model.ChannelInfos.ToList();

            for (var i = 0; i < models.Count; i++)
            {
                // For channel 2 the location is parent/Index(2)/NonSerialAddress.
                // AddressUtils.FindAddress applies the filter to that channel's address under this
                // location.
                var addresses = AddressUtils.FindAddress(models[i].Address,
                    parentLocation.AppendNew(DataSampleConfigLocationTable.GetIndexLocationFrame(i))
                        .AppendNew(DataSampleConfigLocationTable.NonSerialAddress), filter);
                foreach (var address in addresses)
                {
                    // This is an iterator, so nothing runs until the results are enumerated, and
                    // each enumeration reads ChannelInfos again.
                    yield return address;
                }
            }
        }

        /// <summary>
        /// 核心：定位并替换地址。
        /// </summary>
        /// <param name="locatingContext">用于定位的信息</param>
        /// <param name="options">替换选项</param>
        /// <returns>
        /// 替换后的地址。
        /// </returns>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // A new location manager is built over the same model on each call. Its GetData reads
            // the remaining frames of the context, expecting a channel index and then
            // NonSerialAddress, or a bare TotalWordCount frame.
            return options.Replace(new DataSampleChannelNonSerialLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
