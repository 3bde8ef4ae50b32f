/*
 * Gathers, searches and replaces the writable addresses of a data block component by delegating to
 * one sub-provider per section: normal, channel, scale and display settings. Each call builds
 * fresh sub-providers from the sections of the IDataBlockModel, so the class holds no state beyond
 * that model. Search results carry a location made of the parent location plus a
 * DataBlockLocationTable frame. ReplaceAddress resolves such a path back through
 * DataBlockLocationManager and then hands the address it finds to the replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart
{
    internal class DataBlockAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// The model is read on every call, so changes to its sections show up in the next query.
        /// </summary>
        private readonly IDataBlockModel _model;

        public DataBlockAddressProvider(
            [NotNull] IDataBlockModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }
        #region IComponentAddressProvider 成员

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();



            // Sections are appended in a fixed order: normal, channel, scale, display settings.
            addresses.AddRange(new DataBlockNormaAddressProvider(_model.DataBlockNormalInfo).GetAddresses());
            addresses.AddRange(new DataBlockChannelAddressProvider(_model.DataBlockChannelInfo).GetAddresses());
            // The scale sub-provider's constructor throws ArgumentNullException when
            // DataBlockScaleInfo is null, so that section must be set before addresses are listed
            // or searched.
            addresses.AddRange(new DataBlockScaleAddressProvider(_model.DataBlockScaleInfo).GetAddresses());
            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
           bool isFiltered = false;
            var result = new List<AddressSearchResult>();
            if (UniqueId != null)
            {
                if (UniqueId != Guid.Empty)
                {
                    if (_model.UniqueId != UniqueId)
                        return result;
                    isFiltered = true;
                }
            }
            if (isFiltered)
                return result;
            // Each section's results are found under its own table frame, so the Location in each
            // result is the path that ReplaceAddress later walks back.
            result.AddRange(new DataBlockNormaAddressProvider(_model.DataBlockNormalInfo).FindAddresses(options, parentLocation.AppendNew(DataBlockLocationTable.DataBlockNormalInfo)));
            result.AddRange(new DataBlockChannelAddressProvider(_model.DataBlockChannelInfo).FindAddresses(options, parentLocation.AppendNew(DataBlockLocationTable.DataBlockChannelInfo)));
            result.AddRange(new DataBlockScaleAddressProvider(_model.DataBlockScaleInfo).FindAddresses(options, parentLocation.AppendNew(DataBlockLocationTable.DataBlockScaleInfo)));
            result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(DataBlockLocationTable.DisplaySettings)));
            return result;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context must hold a path from a search result. DataBlockLocationManager
            // consumes its first frame to pick the section and throws
            // NotRecognizedLocationFrameException for any other frame.
            return options.Replace(new DataBlockLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        #endregion

        #region Implementation of IHasAddressAbility

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // A null or Guid.Empty id means no filter. For example, Guid.Empty returns every
            // address, while a non-empty id that differs from the model's UniqueId returns an
            // empty list.
            if (UniqueId != null && UniqueId != Guid.Empty && _model.UniqueId != UniqueId)
            {
                return new List<IWritableAddress>();
            }
            return GetAddresses();
        }

        #endregion
    }
}
