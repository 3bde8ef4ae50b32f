/*
 * Makes the output address and the file-operation address of a file browser part available to the
 * AddressProvider search, check and replace machinery. Each address takes part only while its
 * model flag is set, and listing, searching and replacing all test the same two flags. Searching
 * tags each hit with a FileBrowserLocationTable frame. Replacing resolves such a location back to
 * its address through FileBrowserNormalLocationManager, then hands that address to the replace
 * options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    internal class FileBrowserNoramlAddressProvider : AddressProvider
    {
        #region Fields (1)

        /// <summary>
        /// The model is read on every call rather than copied, so flag or address changes made
        /// after construction show up in later calls.
        /// </summary>
        private readonly IFileBrowserNormalModel _model;

        #endregion Fields

        #region Constructors (1)

        public FileBrowserNoramlAddressProvider([NotNull] IFileBrowserNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }
            this._model = model;
        }

        #endregion Constructors

        #region Methods (3)

        // Public Methods (1)

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (this._model.IsOutputAddress)
            {
                // The output address is wrapped in NewAddressToWriteableAddressAdapter so it can
                // be yielded as IWritableAddress; the file-operation address is yielded as it is.
                yield return new NewAddressToWriteableAddressAdapter(this._model.OutputAddress);
            }
            if (this._model.IsFileOperationAddress)
            {
                yield return this._model.FileOperationAddress;
            }
        }

        // Protected Methods (2)

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            if (_model.IsOutputAddress)
            {
                result.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.OutputAddress), parentLocation.AppendNew(FileBrowserLocationTable.OutputAddress), filter));
            }
            if (_model.IsFileOperationAddress)
            {
                result.AddRange(AddressUtils.FindAddress(_model.FileOperationAddress, parentLocation.AppendNew(FileBrowserLocationTable.FileOperationAddress), filter));
            }
            return result;
        }
        /// <summary>
        /// Resolves the address that the locating context names, then lets options.Replace produce
        /// the result, passing null as the second argument.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var locationManager = new FileBrowserNormalLocationManager(this._model);
            var dto = locationManager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(dto, null);
        }

        #endregion Methods
    }
}
