/*
 * Exposes a lamp's control address to address search and replace, but only while the model's
 * UseAsLamp flag is set; when the flag is cleared the provider reports no address at all. Search
 * hits carry a location made of the caller's parent location plus the ControlAddress frame.
 * Replacement walks such a location back to the address through
 * LampForUnClosedGraphLocationManager, so both classes must use the same frame.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Lamp;
using FenviDor.Hmi.Components.Graphicses.Polygon;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Graphicses.Lamp
{
    /// <summary>
    /// 灯线地址解析器
    /// </summary>
    class LampForUnClosedAddressProvider : AddressProvider
    {
        #region 字段
        private readonly ILampForUnClosedGraphModel _model;
        #endregion
        #region 构造方法
        public LampForUnClosedAddressProvider([NotNull] ILampForUnClosedGraphModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }
        #endregion
        #region 方法
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.UseAsLamp)
            {
                yield return _model.ControlAddress;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // The list is filled when the method is called, not lazily when the result is
            // enumerated.
            List<AddressSearchResult> list = new List<AddressSearchResult>();
            if (_model.UseAsLamp)
            {
                // Assumes ControlAddress is set whenever UseAsLamp is true.
                list.AddRange(_model.ControlAddress.FindAddress(parentLocation.AppendNew(LampLocationTable.ControlAddress), filter));
            }
            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager resolves the located path to the current address, and
            // options.Replace then produces the replacement from it.
            return options.Replace(new LampForUnClosedGraphLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
        #endregion
    }
}
