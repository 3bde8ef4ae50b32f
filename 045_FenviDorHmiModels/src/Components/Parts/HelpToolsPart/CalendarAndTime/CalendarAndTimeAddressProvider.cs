/*
 * Collects the addresses a calendar-and-time part uses by delegating to the providers for its
 * dynamic graph and its display conditions. FindAddress tags each result with a location under the
 * matching CalendarAndTimeLocationTable tab frame. ReplaceAddress hands such a location to
 * CalendarAndTimeLocationManager to reach the address again. The normal-info and graph-property
 * sections contribute no addresses here.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime
{
    public class CalendarAndTimeAddressProvider : IComponentAddressProvider
    {
        private readonly ICalendarAndTimeModel _model;

        public CalendarAndTimeAddressProvider([NotNull] ICalendarAndTimeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            // Dynamic graph addresses come first, then display condition addresses. The list is
            // built eagerly, so it reflects the model at call time.
            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());

            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, FenviDor.Locating.Location parentLocation, Guid? UniqueId)
        {
            bool filter = false;
            var addresses = new List<AddressSearchResult>();

            // A null or empty UniqueId applies no part filter. An id that differs from this part's
            // id returns the empty list.
            if (UniqueId != null && UniqueId != Guid.Empty)
            {
                if (_model.UniqueId != UniqueId)
                {
                    return addresses;
                }

                filter = true;
            }

            if (filter)
            {
                return addresses;
            }

            // The tab frame appended here must be the one CalendarAndTimeLocationManager switches
            // on, or replace cannot find the address again.
            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options, parentLocation.AppendNew(CalendarAndTimeLocationTable.DynamicGraphInfo)));
            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(CalendarAndTimeLocationTable.DisplaySetting)));

            return addresses;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new CalendarAndTimeLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotImplementedException();
        }
    }
}
