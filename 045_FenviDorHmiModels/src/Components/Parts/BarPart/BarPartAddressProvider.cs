/*
 * Gathers and searches every address a bar component uses by delegating to one provider per
 * section: generic settings, extension, dynamic graph and display conditions, in that order.
 * Search results are tagged with the same tab frames the bar location manager decodes.
 * ReplaceAddress hands a location to that manager to fetch the writable address, then applies the
 * replace options. Each call builds new section providers over the stored model.
 */
using System;

using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.BarPart
{
    public class BarPartAddressProvider : IComponentAddressProvider
    {
        private readonly IBarModel _model;

        public BarPartAddressProvider([NotNull] IBarModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> Ressult = new List<IWritableAddress>();
            IEnumerable<IWritableAddress> AdressResult;
            
            // All sections' address lists are concatenated as they come, so an address used by two
            // sections appears twice.
            AdressResult = new BarGenericAddressProvider(_model.Generic).GetAddresses();//累加bar的步骤中的addressprovider
            Ressult.AddRange(AdressResult);

            AdressResult = new BarExtensionalAddressProvider(_model.BarExtebsuonal).GetAddresses();
            Ressult.AddRange(AdressResult);
            AdressResult = new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses();
            Ressult.AddRange(AdressResult);


            AdressResult = new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses();
            Ressult.AddRange(AdressResult);

            return Ressult;//返回结果集
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool IsFine = false;
            List<AddressSearchResult> Result = new List<AddressSearchResult>();
            if (UniqueId.HasValue && UniqueId != Guid.Empty)
            {
                if (_model.UniqueId != UniqueId)
                {
                    return Result;
                }
                IsFine = true;
            }
            if (IsFine)
            {
                return Result;
            }
            // Each section is searched with the caller's options under its own tab frame appended
            // to parentLocation. A result's location therefore starts with the frame of the
            // section that holds it.
            Result.AddRange(new BarGenericAddressProvider(_model.Generic).FindAddresses(options, parentLocation.AppendNew(BarPartlocationTable.BarGeneric)));
		    Result.AddRange(new BarExtensionalAddressProvider(_model.BarExtebsuonal).FindAddresses(options,parentLocation.AppendNew(BarPartlocationTable.BarExtensional)));
            Result.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options, parentLocation.AppendNew(BarPartlocationTable.DynamicGraph)));
            Result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(BarPartlocationTable.DisplaySetting)));
            return Result;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location context must begin with one of the four bar tab frames; otherwise the
            // location manager throws NotRecognizedLocationFrameException.
            return options.Replace(new BarPartLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        /// <summary>
        /// This provider offers no lookup by unique id; every call throws NotSupportedException.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotSupportedException();
        }
    }
}
