/*
 * Gathers the writable addresses of every data sample for address search and replace. Each sample
 * contributes the addresses of its property page. Only when UseSerialAddress is false does it also
 * contribute its non-serial channel list, with the work delegated to
 * DataSamplePropertyAddressProvider and DataSampleChannelNonSerialAddressProvider. Search results
 * carry a location of sample index plus tab frame. DataSampleConfigLocationManager reads that
 * location back in the same order when ReplaceAddressCore resolves a match.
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
    /// 数据采样配置模型地址提供器
    /// </summary>
    public class DataSampleConfigAddressProvider : AddressProvider
    {
        /// <summary>
        /// The model
        /// </summary>
        private readonly IDataSampleConfigModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSampleConfigAddressProvider" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DataSampleConfigAddressProvider([NotNull]IDataSampleConfigModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// 获取提供器包含所有可写地址集合。
        /// </summary>
        /// <returns>
        /// 提供器包含所有可写地址集合。
        /// </returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Results are collected eagerly into a list, so the returned set reflects the model at
            // the time of the call.
            var addresses = new List<IWritableAddress>();
            foreach (var configInfo in _model.DataSampleInfos)
            {
                addresses.AddRange(new DataSamplePropertyAddressProvider(configInfo.PropertyInfo).GetAddresses());
                // Samples that use serial addresses skip their non-serial channel list, so those
                // addresses are neither listed nor searched, even if the list holds entries.
                if (!configInfo.PropertyInfo.UseSerialAddress)
                {
                    addresses.AddRange(new DataSampleChannelNonSerialAddressProvider(configInfo.NonSerialInfo).GetAddresses());
                }
            }

            return addresses;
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
            var addresses = new List<AddressSearchResult>();

            // A copy of the sample list fixes index i. That index becomes the IndexLocationFrame
            // the location manager later looks up with ElementAtOrDefault.
            var models = _model.DataSampleInfos.ToList();
            for (var i = 0; i < models.Count; i++)
            {
                // Property page matches are found under the parent location
                // parent/Index(i)/PropertyInfo.
                addresses.AddRange(new DataSamplePropertyAddressProvider(models[i].PropertyInfo).FindAddresses(parentLocation.AppendNew(DataSampleConfigLocationTable.GetIndexLocationFrame(i)).AppendNew(DataSampleConfigLocationTable.PropertyInfo), filter));
                if (!models[i].PropertyInfo.UseSerialAddress)
                {
                    // Non-serial matches are found under parent/Index(i)/NonSerialChannel, and the
                    // child provider appends its own channel index and NonSerialAddress. For
                    // example, sample 1, channel 3 gives
                    // parent/Index(1)/NonSerialChannel/Index(3)/NonSerialAddress.
                    addresses.AddRange(new DataSampleChannelNonSerialAddressProvider(models[i].NonSerialInfo).FindAddresses(parentLocation.AppendNew(DataSampleConfigLocationTable.GetIndexLocationFrame(i)).AppendNew(DataSampleConfigLocationTable.NonSerialChannel), filter));
                }
            }

            return addresses;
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
            // Replacement resolves the location through DataSampleConfigLocationManager. It
            // dequeues the sample index and tab frame and passes the rest to the page's own
            // manager, and the address found there is what options.Replace receives.
            return options.Replace(new DataSampleConfigLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
