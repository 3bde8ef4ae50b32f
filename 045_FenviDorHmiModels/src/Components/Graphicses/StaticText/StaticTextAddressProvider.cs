/*
 * Collects, searches and replaces the writable addresses held by a static text model. GetAddresses
 * and FindAddress hand the display-setting and lamp parts to those parts' own providers.
 * FindAddress tags each result with a location made by appending a StaticTextLocationTable entry
 * to the parent location. ReplaceAddress resolves a location through a StaticTextLocationManager
 * built over the same model.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    internal class StaticTextAddressProvider : IComponentAddressProvider
    {
        private readonly IStaticTextModel _model;

        public StaticTextAddressProvider([NotNull] IStaticTextModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();
            // The string-id address counts only when the text comes from the string table and its
            // id is taken from a variable; a fixed id adds nothing here.
            if (this._model.NormalInfo.UsingType == StaticTextUsingType.StringTable && this._model.NormalInfo.StringIdType == VariableType.Variable)
            {
                list.Add(this._model.NormalInfo.SelectedStringIdAddress);
            }
            // Lamp addresses are included only when an appearance exists, is enabled and a lamp is
            // set, while display-setting addresses below are always added.
            if (this._model.StaticTextAppearance != null && this._model.StaticTextAppearance.IsEnableAppearance && this._model.Lamp != null)
            {
                list.AddRange(new LampForClosedAddressProvider(this._model.Lamp).GetAddresses());
            }
            list.AddRange(new DisplaySettingAddressProvider(this._model.DisplaySetting).GetAddresses());
            return list;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool flag = false;

            List<AddressSearchResult> list = new List<AddressSearchResult>();
            // Any non-empty id ends the search with an empty list, whether it differs from this
            // model's id or matches it; only a null or empty id reaches the searches below.
            if (UniqueId.HasValue && UniqueId != Guid.Empty)
            {
                if (this._model.UniqueId != UniqueId)
                {
                    return list;
                }
                flag = true;
            }
            if (flag)
            {
                return list;
            }
            list.AddRange(new DisplaySettingAddressProvider(this._model.DisplaySetting).FindAddresses(options, parentLocation.AppendNew(StaticTextLocationTable.DisplayInfo)));

            // Here the lamp is searched whenever it is set, without the appearance check that
            // GetAddresses applies.
            if (this._model.Lamp != null)
            {
                list.AddRange(new LampForClosedAddressProvider(this._model.Lamp).FindAddresses(options, parentLocation.AppendNew(StaticTextLocationTable.Lamp))
);
            }
            return list;

        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            StaticTextLocationManager manager = new StaticTextLocationManager(this._model);

            // The address found at the given location is passed to the replace options, and their
            // result is returned.
            return options.Replace(manager.GetData<IWritableAddress>(locatingContext), null) ;
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // Every call throws, so callers must use GetAddresses or FindAddress instead.
            throw new NotSupportedException();
        }
    }
}
