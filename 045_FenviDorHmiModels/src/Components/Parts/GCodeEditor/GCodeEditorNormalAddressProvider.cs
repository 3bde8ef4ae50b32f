/*
 * Lists, searches and replaces up to five register addresses of a G-code editor part: path
 * register, file operation, file download, text name and row/column. An address takes part only
 * while its Use flag on the model is true. GetAddresses and FindAddressesCore test the flags in
 * the same order, so results always come out in that order. Search hits are located by appending
 * the matching GCodeEditorLocationTable frame to the parent location.
 * GCodeEditorNormalLocationManager reads those same frames back when ReplaceAddressCore turns a
 * location into the address to replace.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    internal class GCodeEditorNormalAddressProvider : AddressProvider
    {
        #region Fields (1)

        /// <summary>
        /// The model is read on each call, not copied, so the flags tested are the ones in force at
        /// call time.
        /// </summary>
        private readonly IGCodeEditorNormalModel _model;

        #endregion Fields

        #region Constructors (1)

        public GCodeEditorNormalAddressProvider([NotNull] IGCodeEditorNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }
            this._model = model;
        }

        #endregion Constructors

        #region Methods (3)

        // Public Methods (1)

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.UseAgePathRegister)
            {
                yield return _model.PathRegisterAddress;
            }
            if (_model.UseFileOperation)
            {
                yield return _model.FileOperationAddress;
            }
            if (_model.UseFileDownloadRegister)
            {
                yield return _model.FileDownloadAddress;
            }
            if (_model.UseTextNameRegister)
            {
                yield return _model.TextNameAddress;
            }
            if (_model.UseRowColumnRegister)
            {
                yield return _model.RowColumnAddress;
            }
        }

        // Protected Methods (2)

        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
        {
            // Example: with only UseFileOperation and UseRowColumnRegister set, the list first
            // holds the file-operation hits under parent plus FileOperationAddress, then the
            // row/column hits under parent plus RowColumnAddress. With no flag set, the list comes
            // back empty.
            var result = new List<AddressSearchResult>();
            if (_model.UseAgePathRegister)
            {
                result.AddRange(AddressUtils.FindAddress(_model.PathRegisterAddress, parentLocation.AppendNew(GCodeEditorLocationTable.PathRegisterAddress), filter));
            }
            if (_model.UseFileOperation)
            {
                result.AddRange(AddressUtils.FindAddress(_model.FileOperationAddress, parentLocation.AppendNew(GCodeEditorLocationTable.FileOperationAddress), filter));
            }
            if (_model.UseFileDownloadRegister)
            {
                result.AddRange(AddressUtils.FindAddress(_model.FileDownloadAddress, parentLocation.AppendNew(GCodeEditorLocationTable.FileDownloadAddress), filter));
            }
            if (_model.UseTextNameRegister)
            {
                result.AddRange(AddressUtils.FindAddress(_model.TextNameAddress, parentLocation.AppendNew(GCodeEditorLocationTable.TextNameAddress), filter));
            }
            if (_model.UseRowColumnRegister)
            {
                result.AddRange(AddressUtils.FindAddress(_model.RowColumnAddress, parentLocation.AppendNew(GCodeEditorLocationTable.RowColumnAddress), filter));
            }
            return  result;
        }
        /// <summary>
        /// The location manager dequeues the frame that FindAddressesCore appended. For a register
        /// whose Use flag is now off, GetDataCore returns false instead of yielding an address.
        /// </summary>
        protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            var locationManager = new GCodeEditorNormalLocationManager(this._model);

            var dto = locationManager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(dto, null);
        }

        #endregion Methods
    }
}
