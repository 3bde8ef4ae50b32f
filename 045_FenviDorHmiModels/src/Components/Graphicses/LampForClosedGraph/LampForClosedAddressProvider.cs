/*
 * Reports the addresses a closed-graphic lamp uses, for search and replace. The bit control
 * address is included when UseAsLamp is set and the word control address when UseWordAsLamp is
 * set, so a lamp may report either, both or neither. Search hits carry the parent location
 * extended by the matching ControlAddress or ControlWordAddress frame. Replacement resolves such a
 * location back to its address with LampForClosedLocationManager.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph
{
    /// <summary>
    /// 闭合灯地址解析器
    /// </summary>
    public class LampForClosedAddressProvider : AddressProvider
    {
        #region 字段
        private readonly ILampForClosedGraphModel _model;
        #endregion
        #region 构造方法
        public LampForClosedAddressProvider([NotNull] ILampForClosedGraphModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }
        #endregion
        #region 方法
        /// <summary>
        /// When both flags are set, ControlAddress is yielded before ControlWordAddress. The body
        /// runs only as the sequence is enumerated.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.UseAsLamp)
            {
                yield return _model.ControlAddress;
            }
            if (_model.UseWordAsLamp)
            {
                yield return _model.ControlWordAddress;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // Filled eagerly, in the same order as GetAddresses: the bit address first, then the
            // word address.
            List<AddressSearchResult> list = new List<AddressSearchResult>();
            if (_model.UseAsLamp)
            {
                list.AddRange(_model.ControlAddress.FindAddress(parentLocation.AppendNew(LampLocationTable.ControlAddress), filter));
            }
            if (_model.UseWordAsLamp)
            {
                // Assumes ControlWordAddress is set whenever UseWordAsLamp is true.
                list.AddRange(_model.ControlWordAddress.FindAddress(parentLocation.AppendNew(LampLocationTable.ControlWordAddress), filter));
            }
            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Whichever of the two addresses the location names is resolved, then handed to
            // options.Replace.
            return options.Replace(new LampForClosedLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
        #endregion
    }
}
