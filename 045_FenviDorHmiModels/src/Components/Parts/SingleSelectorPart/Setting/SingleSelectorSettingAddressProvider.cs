/*
 * Lists and searches the writable addresses that a single-selector setting model currently uses,
 * so address-wide operations only see addresses that the model's flags switch on. GetAddresses
 * returns the bare addresses. FindAddressesCore pairs each address with a location built from a
 * SingleSelectorSettingLocationTable frame under a parent location. ReplaceAddressCore resolves a
 * location back to an address through SingleSelectorSettingLocationManager and hands that address
 * to the replace options. Both sides use the same table frames, so a location produced by the
 * search can be decoded again when replacing.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting
{
    /// <summary>
    ///     单选设置组件地址提供者
    /// </summary>
    /// <seealso cref="AddressProvider" />
    internal class SingleSelectorSettingAddressProvider : AddressProvider
    {
        #region fields

        /// <summary>
        /// Read afresh on every call, so the results follow the model's current flags rather than
        /// their state at construction.
        /// </summary>
        private readonly ISingleSelectorSettingModel _model;
        /// <summary>
        /// When true, GetAddresses includes the project-data, character and refresh addresses
        /// whatever the data source root type is; FindAddressesCore does not read this flag.
        /// </summary>
        private readonly bool _getAllAddr;

        #endregion

        #region ctor

        /// <summary>
        ///     Initializes a new instance of the <see cref="SingleSelectorSettingAddressProvider" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException">model</exception>
        public SingleSelectorSettingAddressProvider([NotNull] ISingleSelectorSettingModel model, bool getAllAddr = false)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            this._model = model;
            this._getAllAddr = getAllAddr;
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds a new list on each call, in this order: enable-control address, error address,
        /// then the data-source addresses.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();

            if (this._model.IsUseEnableControlAddress)
            {
                result.Add(this._model.EnableControlAddress);
            }

            // The error address counts only when error notice is on and the root type is not
            // 绑定字符文本; for example, IsErrorNotice true with root 工程数据库 adds it.
            if (this._model.CurrentDataSourceRootType != DataSourceRootType.绑定字符文本 && this._model.IsErrorNotice)
            {
                result.Add(this._model.ErrorAddress);
            }

            // Unlike the two checks above, each address in this block is also tested for null
            // before it is added.
            if (this._model.CurrentDataSourceRootType == DataSourceRootType.工程数据库 || this._getAllAddr)
            {
                if (this._model.ProjectDataInfo != null)
                {
                    // Project data can expand to several addresses, so they come from
                    // DataAddressProvider and are added as a range.
                    result.AddRange(new DataAddressProvider(this._model.ProjectDataInfo).GetAddresses());
                }

                if (this._model.CharAddressInfo?.AddressInfo != null)
                {
                    result.Add(this._model.CharAddressInfo.AddressInfo);
                }

                if (this._model.RefreshAddress != null)
                {
                    result.Add(this._model.RefreshAddress);
                }
            }

            return result;
        }

        /// <summary>
        ///     查找满足指定过滤器的地址对象。
        /// </summary>
        /// <param name="parentLocation">父级位置。用于定义绝对位置。</param>
        /// <param name="filter">过滤器</param>
        /// <returns>
        ///     满足指定过滤器的地址对象。
        /// </returns>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // Each hit carries a location made of the parent location plus one table frame, which
            // SingleSelectorSettingLocationManager reads back during replace.
            var result = new List<AddressSearchResult>();

            if (this._model.IsUseEnableControlAddress)
            {
                result.AddRange(AddressUtils.FindAddress(this._model.EnableControlAddress, parentLocation.AppendNew(SingleSelectorSettingLocationTable.ControlAddress), filter));
            }

            if (this._model.CurrentDataSourceRootType != DataSourceRootType.绑定字符文本 && this._model.IsErrorNotice)
            {
                result.AddRange(AddressUtils.FindAddress(this._model.ErrorAddress, parentLocation.AppendNew(SingleSelectorSettingLocationTable.ErrorAddress), filter));
            }

            // Here only the 工程数据库 root type enables these three searches; the getAllAddr flag is
            // not consulted.
            if (this._model.CurrentDataSourceRootType == DataSourceRootType.工程数据库)
            {
                // Project data gets its own frame, and DataAddressProvider.FindAddresses builds
                // the deeper part of the location under it.
                result.AddRange(new DataAddressProvider(this._model.ProjectDataInfo).FindAddresses(parentLocation.AppendNew(SingleSelectorSettingLocationTable.ProjectDataInfo), filter));
                result.AddRange(AddressUtils.FindAddress(this._model.CharAddressInfo.AddressInfo, parentLocation.AppendNew(SingleSelectorSettingLocationTable.CharAddress), filter));
                result.AddRange(AddressUtils.FindAddress(this._model.RefreshAddress, parentLocation.AppendNew(SingleSelectorSettingLocationTable.RefreshAddress), filter));
            }

            return result;
        }

        /// <summary>
        /// The context's frames are read by SingleSelectorSettingLocationManager, so they must
        /// start with a SingleSelectorSettingLocationTable frame; the address found there is passed
        /// to the options to produce the result.
        /// </summary>
        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var locationManager = new SingleSelectorSettingLocationManager(this._model);
            var address = locationManager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(address);
        }

        #endregion
    }
}
