/*
 * Gathers, searches and replaces the device addresses of an alert-and-event component. Each
 * request is fanned out to one provider per section of its model: the normal info, the query info,
 * the display conditions and the table drawing's printing settings. Sub-providers are built fresh
 * on every call from the model held since construction, so results follow its current state.
 * Searches tag each section with a tab frame from AlertAndEventLocationTable. Replacement resolves
 * such a location back to an address through AlertAndEventLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    public class AlertAndEventAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// Model whose sections are read on every call; the field is readonly, so the model cannot
        /// be swapped after construction.
        /// </summary>
        private readonly IAlertAndEventModel _model;

        public AlertAndEventAddressProvider([NotNull] IAlertAndEventModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Concatenates the sections into a new list in a fixed order: normal, query, display
        /// condition, printing. The query section is added only when the normal info's alarm
        /// category is History.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addressList = new List<IWritableAddress>();
            addressList.AddRange(new AlertAndEventNormalAddressProvider(_model.NormalInfo).GetAddresses());

            if (_model.NormalInfo.AlarmCategory == AlarmCategory.History)
            {
                addressList.AddRange(new AlertAndEventQueryAddressProvider(_model.QueryInfo).GetAddresses());
            }

            addressList.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            addressList.AddRange(new PrinttingSettingAddressProvider(_model.TableDrawing.PrinttingSettingInfo).GetAddresses());
            return addressList;
        }

        /// <summary>
        /// Runs the same section searches as GetAddresses, in the same order and with the same
        /// History condition for the query section. Each search gets parentLocation extended by
        /// that section's tab frame, so every result carries the tab it was found under.
        /// </summary>
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            var isIgnore = false;
            var results = new List<AddressSearchResult>();
            //graphic是按控件查找的
            if (UniqueId.HasValue && UniqueId != Guid.Empty)
            {
                if (_model.UniqueId != UniqueId)
                {
                    return results;
                }
                isIgnore = true;
            }

            if (isIgnore)
            {
                return results;
            }
            //控件有子控件时候循环调用子控件AddressProvider
            results.AddRange(new AlertAndEventNormalAddressProvider(_model.NormalInfo).FindAddresses(options, parentLocation.AppendNew(AlertAndEventLocationTable.NormalInfo)));

            if (_model.NormalInfo.AlarmCategory == AlarmCategory.History)
            {
                results.AddRange(new AlertAndEventQueryAddressProvider(_model.QueryInfo).FindAddresses(options, parentLocation.AppendNew(AlertAndEventLocationTable.QueryInfo)));
            }

            results.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(AlertAndEventLocationTable.DisplaySetting)));
            results.AddRange(new PrinttingSettingAddressProvider(_model.TableDrawing.PrinttingSettingInfo).FindAddresses(options, parentLocation.AppendNew(AlertAndEventLocationTable.TableDrawing)));

            return results;
        }

        /// <summary>
        /// Routes locatingContext through a new AlertAndEventLocationManager over the same model to
        /// resolve the address it points to. That address goes to options.Replace with null as the
        /// second argument. The manager's GetDataCore throws when the path does not start with one
        /// of the four tab frames.
        /// </summary>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var provider = new AlertAndEventLocationManager(_model);
            return options.Replace(provider.GetData<IWritableAddress>(locatingContext) ,null);
        }
    }
}
