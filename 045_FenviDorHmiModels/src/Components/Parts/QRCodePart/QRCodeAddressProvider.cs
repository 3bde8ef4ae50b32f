/*
 * Collects and searches the PLC addresses of a QR code part by handing each of its three sections
 * to that section's provider: basic settings, dynamic graph data and conditional display settings.
 * GetAddresses and FindAddress visit the sections in the same order. FindAddress tags each hit
 * with a location built from QRCodeLocationTable tab frames. ReplaceAddress then follows such a
 * location through QRCodeLocationManager to reach the one address to rewrite.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
    public class QRCodeAddressProvider : IComponentAddressProvider
    {
        private readonly IQRCodeModel _model;

        /// <summary>
        /// Rejects a null model, because every method reads its sections without further checks.
        /// </summary>
        public QRCodeAddressProvider([NotNull] IQRCodeModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            
            _model = model;
        }

        /// <summary>
        /// The list holds the basic-section addresses first, then the dynamic graph ones, then the
        /// display-condition ones.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            addresses.AddRange(new QRCodeNormalAddressProvider(_model.NormalInfo).GetAddresses());
            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            return addresses;
        }
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options,
                                        Location parentLocation, Guid? UniqueId)
        {
            bool blocatingResult = false;
            var results = new List<AddressSearchResult>();
            // A null or empty UniqueId applies no id filter. A non-empty one returns the empty
            // list at once, whether it differs from the model's id or matches it, so only calls
            // without an id reach the section searches.
            if (UniqueId != null && UniqueId != Guid.Empty)
            {
                Guid uniqueId = _model.UniqueId;
                if (uniqueId != null && uniqueId != UniqueId)
                {
                    return results;
                }
                else
                {
                    blocatingResult = true;
                }
            }
            if (blocatingResult)
            {
                return results;
            }
            // Each section search gets the parent location with that section's tab frame appended,
            // which QRCodeLocationManager later dequeues to pick the section.
            results.AddRange(new QRCodeNormalAddressProvider(_model.NormalInfo).FindAddresses(options, parentLocation.AppendNew(QRCodeLocationTable.NormalInfo)));
            results.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options, parentLocation.AppendNew(QRCodeLocationTable.DynamicGraphInfo)));
            results.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(QRCodeLocationTable.DisplaySetting)));
            return results;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new QRCodeLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // Always throws, for any id including null.
            throw new NotSupportedException();
        }


    }
}
