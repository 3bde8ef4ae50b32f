/*
 * Collects and searches the writable addresses of a switch model. It does this by handing each
 * section of the model to its own address provider: switch settings, dynamic graph, indicator,
 * display condition, and control settings. Control settings are included only when
 * SwitchSettings.UseSwitch is on. The sub-providers are built again on every call from the model's
 * current sections, so the results reflect the model at call time. A non-empty unique id narrows
 * the work to the switch settings and indicator sections. Address replacement first resolves the
 * locating context through SwitchLocationManager.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    internal class SwitchAddressProvider : IComponentAddressProvider
    {
        readonly ISwitchModel _model;

        public SwitchAddressProvider([NotNull] ISwitchModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Results come in a fixed order: switch settings, dynamic graph, indicator, display
        /// condition, then control settings. Control setting addresses appear only while UseSwitch
        /// is on.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();
            result.AddRange(new SwitchSettingsAddressProvider(_model.SwitchSettings).GetAddresses());
            result.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            result.AddRange(new IndicatorAddressProvider(_model.NewIndicator).GetAddresses());
            result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            if(_model.SwitchSettings.UseSwitch)
                result.AddRange(new ControlSettingAddressProvider(_model.ControlSettingsProperty).GetAddresses());
            return result;
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            var result = new List<IWritableAddress>();

            // Any non-null, non-empty id limits the result to the switch settings and indicator
            // addresses. The id is not compared with the model's UniqueId here, unlike in
            // FindAddress. A null id or Guid.Empty gives the same list as GetAddresses.
            if (UniqueId != null && UniqueId != Guid.Empty)
            {
                result.AddRange(new SwitchSettingsAddressProvider(_model.SwitchSettings).GetAddresses());
                result.AddRange(new IndicatorAddressProvider(_model.NewIndicator).GetAddresses());
            }
            else
            {
                result.AddRange(new SwitchSettingsAddressProvider(_model.SwitchSettings).GetAddresses());
                result.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
                result.AddRange(new IndicatorAddressProvider(_model.NewIndicator).GetAddresses());
                result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
                if (_model.SwitchSettings.UseSwitch)
                    result.AddRange(new ControlSettingAddressProvider(_model.ControlSettingsProperty).GetAddresses());
            }

            return result;
        }

        /// <summary>
        /// A given id that differs from the model's UniqueId yields an empty list. A matching id
        /// searches only the switch settings and the indicator. A null id or Guid.Empty searches
        /// every section.
        /// </summary>
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            // Set when the id matched the model, so the search stops after the switch settings and
            // indicator sections.
            var flag = false;
            var result = new List<AddressSearchResult>();
            if (UniqueId != null && UniqueId != Guid.Empty)
            {
                var id = _model.UniqueId;
                if (UniqueId != id)
                {
                    return result;
                }
                else
                    flag = true;
            }

            // Each section is searched under its own child location, built from parentLocation
            // plus that section's SwitchLocationTable frame.
            result.AddRange(new SwitchSettingsAddressProvider(_model.SwitchSettings).FindAddresses(options, parentLocation.AppendNew(SwitchLocationTable.SwitchProperty)));
            result.AddRange(new IndicatorAddressProvider(_model.NewIndicator).FindAddresses(options, parentLocation.AppendNew(SwitchLocationTable.Indicator)));
            if (flag)
                return result;
            result.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options, parentLocation.AppendNew(SwitchLocationTable.DynamicGraphInfo)));
            result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(SwitchLocationTable.DisplaySetting)));
            if(_model.SwitchSettings.UseSwitch)
                result.AddRange(new ControlSettingAddressProvider(_model.ControlSettingsProperty).FindAddresses(options, parentLocation.AppendNew(SwitchLocationTable.ControlSettings)));
            return result;
        }

        /// <summary>
        /// SwitchLocationManager resolves the locating context to the writable address it names,
        /// and options.Replace performs the replacement on that address and returns the result.
        /// </summary>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new SwitchLocationManager(_model).GetData<IWritableAddress>(locatingContext), options);
        }
    }
}
