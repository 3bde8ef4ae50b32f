/*
 * Gathers the writable addresses of an ellipse component from its three sub-settings (dynamic
 * graph, lamp fill and display setting) by handing each to a fresh provider of its own.
 * FindAddress tags each sub-search with a tab frame from EllipseLocationTable. ReplaceAddress
 * resolves such a location back through EllipseLocationManager, which matches the same frames, and
 * passes the address it finds to the replace options. Nothing is cached, so every call reads the
 * model's current sub-models.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Graphicses.Ellipse
{
    public class EllipseAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// The ellipse whose sub-models every call reads; set once in the constructor and never
        /// null.
        /// </summary>
        private readonly IEllipseModel _model;

        /// <inheritdoc />
        public EllipseAddressProvider([NotNull] IEllipseModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            // A fresh list is built per call in a fixed order: dynamic graph addresses first, then
            // lamp, then display setting.
            List<IWritableAddress> allAddresses = new List<IWritableAddress>();
            allAddresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).GetAddresses());
            allAddresses.AddRange(new LampForClosedAddressProvider(_model.Lamp).GetAddresses());
            allAddresses.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).GetAddresses());
            return allAddresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool flag = false;
            List<AddressSearchResult> list = new List<AddressSearchResult>();
            // A null UniqueId or Guid.Empty skips the identity check and goes straight to the full
            // search below.
            if (UniqueId.HasValue && UniqueId != Guid.Empty)
            {
                if (_model.UniqueId != UniqueId.Value)
                {
                    return list;
                }
                else
                {
                    flag = true;
                }
            }

            if (flag)
            {
                return list;
            }

            // Each sub-search runs under its own tab frame appended to parentLocation, for example
            // parent plus DynamicGraph, so result locations start with the frame
            // EllipseLocationManager dequeues first when ReplaceAddress resolves them.
            list.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).FindAddresses(options, parentLocation.AppendNew(EllipseLocationTable.DynamicGraph)));
            list.AddRange(new LampForClosedAddressProvider(_model.Lamp).FindAddresses(options, parentLocation.AppendNew(EllipseLocationTable.Lamp)));
            list.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).FindAddresses(options, parentLocation.AppendNew(EllipseLocationTable.DisplayInfo)));
            return list;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The context is walked from the ellipse down: this manager consumes the tab frame and
            // passes the remaining frames to the matching sub-manager, which yields the address
            // given to options.Replace.
            EllipseLocationManager ellipseLocationManager = new EllipseLocationManager(_model);
            IWritableAddress addressData = ellipseLocationManager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(addressData);
        }
    }
}
