/*
 * Collects, searches and replaces addresses across every item of a data transmission list. It
 * delegates each item to a new DataTransmissionItemAddressProvider. Searches build the path parent
 * → DataTransmission frame → index frame → sub-part frame. Replacement resolves the path through
 * DataTransmissionListLocationManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 数据传送列表地址供应程序。
    /// </summary>
    public class DataTransmissionListAddressProvider : AddressProvider
    {
        private readonly IDataTransmissionListModel _model;

        /// <summary>
        /// 初始化 DataTransmissionListAddressProvider 类。
        /// </summary>
        /// <param name="model">
        /// 数据传送数据模型。
        /// </param>
        public DataTransmissionListAddressProvider([NotNull] IDataTransmissionListModel model)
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

            // A list model with no item collection yields an empty list rather than throwing.
            if (_model.DataTransmission == null)
                return list;

            foreach (var item in _model.DataTransmission)
            {
                list.AddRange(new DataTransmissionItemAddressProvider(item).GetAddresses());
            }

            return list;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> list = new List<AddressSearchResult>();

            // When the collection is null or empty, the DataTransmission frame is never appended,
            // and the result is empty.
            if (_model.DataTransmission != null && _model.DataTransmission.Any())
            {
                // A snapshot of the items, taken once so that IndexOf is run against a fixed list
                // during the loop.
                var items = _model.DataTransmission.ToList();
                var parent = parentLocation.AppendNew(DataTransmissionListLocationTable.DataTransmission);
                foreach (var item in items)
                {
                    // The index frame is the item's position found by IndexOf in the snapshot. For
                    // distinct items, the third one is searched under GetIndexLocationFrame(2).
                    list.AddRange(new DataTransmissionItemAddressProvider(item).FindAddresses(
                        parent.AppendNew(DataTransmissionListLocationTable.GetIndexLocationFrame(items.IndexOf(item))), filter));
                }
            }

            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The list location manager consumes the DataTransmission and index frames, and
            // presumably further frames, to reach a single address before options.Replace is
            // applied.
            return options.Replace(new DataTransmissionListLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
