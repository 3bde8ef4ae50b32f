/*
 * Gathers, searches and replaces the writable addresses of a numeric/character part. It hands each
 * section of one INumericCharModel to that section's own provider and merges the results. Which
 * sections take part depends on the part's OperationAttrib and IsPassWord flag: numeric-setting
 * addresses appear only in the two numeric modes without a password, and control and keyboard
 * addresses only in the two input modes. Before the numeric-setting section is read, GetAddresses
 * and FindAddress copy any non-null NumericLimit and NumericOperator from the normal data into the
 * numeric-setting data, so calling either one changes the model. FindAddress tags each section's
 * hits with a location built from parentLocation, while ReplaceAddress resolves a locating context
 * through NumericCharLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{

    class NumericCharAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// The model whose sections are read on every call; section providers are created fresh
        /// inside each method, so each call reflects the model's current contents.
        /// </summary>
        [NotNull]
        private readonly INumericCharModel _model;

        public NumericCharAddressProvider([NotNull] INumericCharModel model)
        {
            // A null model is rejected at construction so every later call can dereference _model
            // without checks.
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            _model = model;
        }


        /// <summary>
        /// CharInput mode lists control and keyboard addresses but never numeric-setting addresses.
        /// Normal, dynamic-graph, display-condition and communication addresses are always added
        /// last.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();


            // Any OperationAttrib value other than the three cases below adds no mode-specific
            // addresses, leaving only the shared sections after the switch.
            switch (_model.NumericCharNormalData.OperationAttrib)
            {
                case OperationAttrib.NumericDisplay:
                    // A password field contributes no numeric-setting addresses at all, so its
                    // limits and operator are neither copied nor listed.
                    if (!_model.NumericCharNormalData.IsPassWord)
                    {
                        // Copying happens only when both sections are these concrete classes; with
                        // other implementations the numeric-setting provider reads the setting
                        // data as it stands.
                        if (_model.NumericCharNormalData is NumericCharNormalData normalData)
                        {
                            if (_model.NumericCharNumericSetData is NumericCharNumericSettingData numericSetting)
                            {
                                // A null limit or operator on the normal data leaves the numeric
                                // setting's existing value in place rather than clearing it.
                                if (normalData.NumericLimit != null)
                                {
                                    numericSetting.NumericLimit = normalData.NumericLimit;

                                }

                                if (normalData.NumericOperator != null)
                                {
                                    numericSetting.NumericOperator = normalData.NumericOperator;
                                }
                            }
                        }
                        addresses.AddRange(new NumericCharNumericSetAddressProvider(_model.NumericCharNumericSetData).GetAddresses());
                    }
                    break;
                case OperationAttrib.NumericInput:
                    // Input modes list control-settings addresses before keyboard addresses;
                    // FindAddress searches them in the opposite order.
                    addresses.AddRange(new ControlSettingsDataAddressProvider(_model.ControlSettingsData).GetAddresses());
                    addresses.AddRange(new NumericCharKeyBoardAddressProvider(_model.KeyBoardData).GetAddresses());
                    // Same copy-then-list step as NumericDisplay, so a non-password input also
                    // exposes its limit and operator addresses.
                    if (!_model.NumericCharNormalData.IsPassWord)
                    {
                        if (_model.NumericCharNormalData is NumericCharNormalData normalData)
                        {
                            if (_model.NumericCharNumericSetData is NumericCharNumericSettingData numericSetting)
                            {
                                if (normalData.NumericLimit != null)
                                {
                                    numericSetting.NumericLimit = normalData.NumericLimit;

                                }

                                if (normalData.NumericOperator != null)
                                {
                                    numericSetting.NumericOperator = normalData.NumericOperator;
                                }
                            }
                        }
                        addresses.AddRange(new NumericCharNumericSetAddressProvider(_model.NumericCharNumericSetData).GetAddresses());
                    }
                    break;
                case OperationAttrib.CharInput:
                    addresses.AddRange(new ControlSettingsDataAddressProvider(_model.ControlSettingsData).GetAddresses());
                    addresses.AddRange(new NumericCharKeyBoardAddressProvider(_model.KeyBoardData).GetAddresses());
                    break;
            }



            // Shared sections follow whatever the switch added, so for a non-password NumericInput
            // part the list runs control, keyboard, numeric setting, normal, dynamic graph,
            // display condition, communication.
            addresses.AddRange(new NumericCharNormalAddressProvider(_model.NumericCharNormalData).GetAddresses());
            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphData).GetAddresses());

            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());

            addresses.AddRange(new CommunicationSettingAddressProvider(_model.CommunicationSettingNew).GetAddresses());
            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            // Records that a given UniqueId matched this part, in which case only the common
            // section is searched.
            var flag = false;

            var searchResults = new List<AddressSearchResult>();
            // UniqueId filter: null or Guid.Empty searches every section; a value different from
            // the model's UniqueId returns an empty list before any provider runs; a matching
            // value returns right after the common section.
            if (UniqueId != null)
            {
                if (UniqueId != null && UniqueId != Guid.Empty)
                {
                    var uid = _model.UniqueId;

                    if (uid != UniqueId)
                    {
                        return searchResults;
                    }
                    else
                    {
                        flag = true;
                    }

                }
            }
            // The common section is searched first, under the NumericCharCommon location, which
            // makes it the one section a UniqueId match still reports.
            searchResults.AddRange(new NumericCharNormalAddressProvider(_model.NumericCharNormalData).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharCommon)));

            if (flag)
            {
                return searchResults;

            }

            // Each section's hits get their own entry appended to parentLocation, e.g.
            // numeric-setting hits sit under NumericCharNumberFormatSetting and keyboard hits
            // under NumericCharKeyboardSetting.
            switch (_model.NumericCharNormalData.OperationAttrib)
            {
                case OperationAttrib.NumericDisplay:
                    // Repeats the limit and operator copy from GetAddresses so the search sees the
                    // same numeric-setting content the address list does.
                    if (!_model.NumericCharNormalData.IsPassWord)
                    {
                        if (_model.NumericCharNormalData is NumericCharNormalData normalData)
                        {
                            if (_model.NumericCharNumericSetData is NumericCharNumericSettingData numericSetting)
                            {
                                if (normalData.NumericLimit != null)
                                {
                                    numericSetting.NumericLimit = normalData.NumericLimit;

                                }

                                if (normalData.NumericOperator != null)
                                {
                                    numericSetting.NumericOperator = normalData.NumericOperator;
                                }
                            }
                        }

                        searchResults.AddRange(new NumericCharNumericSetAddressProvider(_model.NumericCharNumericSetData).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharNumberFormatSetting)));
                    }
                    break;
                case OperationAttrib.NumericInput:
                    searchResults.AddRange(new NumericCharKeyBoardAddressProvider(_model.KeyBoardData).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharKeyboardSetting)));
                    searchResults.AddRange(new ControlSettingsDataAddressProvider(_model.ControlSettingsData).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharControlSetting)));
                    if (!_model.NumericCharNormalData.IsPassWord)
                    {
                        if (_model.NumericCharNormalData is NumericCharNormalData normalData)
                        {
                            if (_model.NumericCharNumericSetData is NumericCharNumericSettingData numericSetting)
                            {
                                if (normalData.NumericLimit != null)
                                {
                                    numericSetting.NumericLimit = normalData.NumericLimit;

                                }

                                if (normalData.NumericOperator != null)
                                {
                                    numericSetting.NumericOperator = normalData.NumericOperator;
                                }
                            }
                        }

                        searchResults.AddRange(new NumericCharNumericSetAddressProvider(_model.NumericCharNumericSetData).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharNumberFormatSetting)));

                    }
                    break;
                case OperationAttrib.CharInput:
                    searchResults.AddRange(new NumericCharKeyBoardAddressProvider(_model.KeyBoardData).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharKeyboardSetting)));
                    searchResults.AddRange(new ControlSettingsDataAddressProvider(_model.ControlSettingsData).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharControlSetting)));
                    break;
            }



            // Dynamic graph, display condition and communication sections are searched for every
            // mode once no UniqueId has cut the search short.
            searchResults.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphData).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.DynamicGraphInfo)));

            searchResults.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharDisplaySetting)));

            searchResults.AddRange(new CommunicationSettingAddressProvider(_model.CommunicationSettingNew).FindAddresses(options, parentLocation.AppendNew(NumericCharLocationTable.NumericCharCommunicationSetting)));

            return searchResults;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {

            // NumericCharLocationManager resolves locatingContext to the address held in the
            // model, and the result is whatever options.Replace returns for it.
            return options.Replace(new NumericCharLocationManager(_model).GetData<IWritableAddress>(locatingContext), options);

        }
    }
}
