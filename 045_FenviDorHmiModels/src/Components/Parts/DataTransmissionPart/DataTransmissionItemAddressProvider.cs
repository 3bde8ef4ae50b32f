/*
 * Gathers, searches and replaces the PLC addresses of one data transmission item. The item holds
 * three sub-parts (notice info, transmission set info and trigger-and-break info), and each
 * sub-part has its own address provider. This class builds a new sub-provider for a sub-part on
 * each call and merges their results. Searches tag each hit with a path under the caller's
 * location. Replacement goes through the item's location manager, which resolves the target
 * address from the locating context.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 数据传送项目地址供应程序。
    /// </summary>
    public class DataTransmissionItemAddressProvider : AddressProvider
    {
        /// <summary>
        /// The item whose sub-parts are read on every call. It is checked for null once in the
        /// constructor and never reassigned.
        /// </summary>
        private readonly IDataTransmissionItemModel _model;

        /// <summary>
        /// 初始化 DataTransmissionItemAddressProvider 类。
        /// </summary>
        /// <param name="model">
        /// 数据传送项目数据模型。
        /// </param>
        public DataTransmissionItemAddressProvider([NotNull] IDataTransmissionItemModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this._model = model;
        }

        /// <summary>
        /// 获取所有地址。
        /// </summary>
        /// <returns>
        /// 地址列表。
        /// </returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> list = new List<IWritableAddress>();

            // Results come out in a fixed order: first the notice addresses, then the transmission
            // set addresses, then the trigger-and-break addresses.
            list.AddRange(new DataTransmissionNoticeAddressProvider(_model.DataTransmissionNoticeInfo).GetAddresses());
            list.AddRange(new DataTransmissionSetAddressProvider(_model.DataTransmissionSetInfo).GetAddresses());
            list.AddRange(new TriggerAndBreakAddressProvider(_model.TriggerAndBreakInfo).GetAddresses());

            return list;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> list = new List<AddressSearchResult>();
            // Each sub-provider searches under parentLocation plus one frame that names its
            // sub-part. A hit in the transmission set therefore carries the path parentLocation →
            // DataTransmissionSetInfo → whatever the sub-provider appends.
            list.AddRange(new DataTransmissionNoticeAddressProvider(_model.DataTransmissionNoticeInfo).FindAddresses(
                parentLocation.AppendNew(DataTransmissionListLocationTable.DataTransmissionLocation.DataTransmissionNoticeInfo), filter));
            list.AddRange(new DataTransmissionSetAddressProvider(_model.DataTransmissionSetInfo).FindAddresses(
                parentLocation.AppendNew(DataTransmissionListLocationTable.DataTransmissionLocation.DataTransmissionSetInfo), filter));
            list.AddRange(new TriggerAndBreakAddressProvider(_model.TriggerAndBreakInfo).FindAddresses(
                parentLocation.AppendNew(DataTransmissionListLocationTable.DataTransmissionLocation.TriggerAndBreakInfo), filter));
            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager follows the remaining frames of locatingContext to one
            // IWritableAddress. options.Replace then works on that address, and its result is what
            // this method returns.
            return options.Replace(new DataTransmissionItemLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
