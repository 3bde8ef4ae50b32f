/*
 * Lists and searches the writable addresses of a data-transfer switch action in a fixed order:
 * whatever the transfer capacity variable contributes, then the source address, then the target
 * address. The two address models are wrapped in NewAddressToWriteableAddressAdapter so they share
 * the writable-address interface with the capacity's addresses. FindAddressesCore visits the same
 * three items in the same order and tags each hit with the parent location plus one frame per
 * item. ReplaceAddressCore resolves such a location through
 * DataTransferSwitchActionLocationManager and hands the address found to the replace options.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions
{
    /// <summary>
    /// 数据传送开关动作的地址提供者
    /// </summary>
    public class DataTransferSwitchActionAddressProvider : AddressProvider
    {
        /// <summary>
        /// Shared by all three operations; the constructor guarantees it is non-null, and it is
        /// never reassigned.
        /// </summary>
        private readonly IDataTransferSwitchActionData _model;

        /// <summary>
        /// 实例化一个数据传送开关动作的地址提供者
        /// </summary>
        /// <param name="model">开关动作</param>
        public DataTransferSwitchActionAddressProvider([NotNull] IDataTransferSwitchActionData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 获取地址
        /// </summary>
        /// <returns>获取到的地址</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            //传送容量
            foreach (var address in new VariableAddressProvider(_model.TransferCapacity).GetAddresses())
            {
                // The capacity's addresses are passed through unchanged before the two fixed
                // addresses, and there may be none, so callers cannot rely on the source address
                // sitting at a fixed index.
                yield return address;
            }

            //源地址
            yield return new NewAddressToWriteableAddressAdapter(_model.SourceAddress);

            //目标地址
            yield return new NewAddressToWriteableAddressAdapter(_model.TargetAddress);
        }

        /// <summary>
        /// 查找地址
        /// </summary>
        /// <param name="parentLocation">父位置</param>
        /// <param name="filter">筛选条件</param>
        /// <returns>查找到的地址</returns>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            //传送容量
            foreach (var addressSearchResult in new VariableAddressProvider(_model.TransferCapacity).FindAddresses(
                                                   parentLocation.AppendNew(SwitchSettingsLocationTable.TransferCapacity), filter))
            {
                // Each capacity hit is located under parent plus the TransferCapacity frame, the
                // same frame the location manager accepts, so a result's location can later drive
                // ReplaceAddressCore.
                yield return addressSearchResult;
            }

            //源地址
            foreach (var addressSearchResult in new NewAddressToWriteableAddressAdapter(_model.SourceAddress).FindAddress(
                                                   parentLocation.AppendNew(SwitchSettingsLocationTable.SourceAddress), filter))
            {
                // Source hits get the SourceAddress frame and target hits the TargetAddress frame,
                // and these match the branches of DataTransferSwitchActionLocationManager.
                yield return addressSearchResult;
            }

            //目标地址
            foreach (var addressSearchResult in new NewAddressToWriteableAddressAdapter(_model.TargetAddress).FindAddress(
                                                   parentLocation.AppendNew(SwitchSettingsLocationTable.TargetAddress), filter))
            {
                yield return addressSearchResult;
            }
        }

        /// <summary>
        /// 替换地址
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="options">地址替换选项</param>
        /// <returns>替换的结果</returns>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The context's frames must form a path the location manager recognises; an unknown
            // first frame makes it throw NotRecognizedLocationFrameException rather than return
            // nothing.
            return options.Replace(new DataTransferSwitchActionLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
