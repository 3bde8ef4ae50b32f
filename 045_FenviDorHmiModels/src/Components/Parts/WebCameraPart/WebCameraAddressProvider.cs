/*
 * Exposes a web camera model's addresses to address search and replace by handing the work to the
 * provider for its normal-settings submodel. Search results get their location from the caller's
 * parent location plus the normal-settings tab frame. Replacement first resolves the target
 * address through the web camera location manager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
    internal class WebCameraAddressProvider: IComponentAddressProvider
    {
        private readonly IWebCameraModel _model;
        public WebCameraAddressProvider([NotNull] IWebCameraModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }
        public IEnumerable<AddressSearchResult> FindAddress([NotNull] AddressSearchOptions options,[NotNull] Location parentLocation,Guid? UniqueId)
        {
            // A null or empty id searches everything; any other id must equal this model's id,
            // otherwise the search yields nothing.
            if (UniqueId != null && UniqueId!=Guid.Empty && UniqueId != _model.UniqueId)
            {
                yield break;
            }
            foreach (var result in new WebCameraNormalAddressProvider(_model.WebCameraNormalModel).FindAddresses(
                    options, parentLocation.AppendNew(WebCameraLocationTable.WebCameraNormalModel)))
                yield return result;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            foreach (var address in new WebCameraNormalAddressProvider(_model.WebCameraNormalModel).GetAddresses())
                yield return address;
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotImplementedException();
        }
        public IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
           // The location manager reads frames from the context to find the writable address,
           // which is then passed to the options' Replace together with the options themselves.
           return options.Replace(new  WebCameraLocationManager(_model).GetData<IWritableAddress>(locatingContext) ,options);
        }
    }
}
