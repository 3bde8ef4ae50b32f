/*
 * Lists the register addresses that a formula model uses, either as plain writable addresses or as
 * search results tagged with where each one sits in the formula's settings, and replaces one of
 * them on request. An address is reported only when the flag that turns its feature on is set in
 * the model's Normal settings. CSV export and import addresses also need CSV to be enabled.
 * FindAddressesCore builds a location path under the caller's parent location and passes each
 * address, with its own path entry and the caller's filter, to AddressUtils.FindAddress.
 * ReplaceAddressCore finds the address to replace from a locating context, through a
 * FormulaItemLocationManager over the same model.
 */
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Formula;

namespace FenviDor.Hmi.Models.Formula
{
    /// <summary>
    /// Holds one model and reads its flags again on each enumeration, so results follow the model's
    /// settings at that moment rather than at construction.
    /// </summary>
    public class FormulaItemAddressProvider : AddressProvider
    {
        private readonly IFormulaModel _model;

        public FormulaItemAddressProvider([NotNull] IFormulaModel model)
        {
            // A null model fails here at construction rather than inside an iterator, where the
            // error would only appear once results are first enumerated.
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// Yields the clear, external, operation and status addresses first, then CSV export and
        /// import addresses, then the formula data addresses. Because this is an iterator, nothing
        /// is read from the model until the caller starts enumerating.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.Normal.IsClearAllFormulaAddress)
            {
                yield return _model.Normal.AllFormulaAddress;
            }

            if (_model.Normal.IsClearCurrentFormulaAddress)
            {
                yield return _model.Normal.CurrentFormulaAddress;
            }

            if (_model.Normal.IsUseExternalAddress)
            {
                yield return _model.Normal.ExternalAddress;
            }

            if (_model.Normal.IsUseOperationAddress)
            {
                yield return _model.Normal.OperationAddress;
            }

            if (_model.Normal.IsUseStatusAddress)
            {
                yield return _model.Normal.StatusAddress;
            }

            if (_model.Normal.IsEnableCsv)
            {
                if (_model.Normal.GuiExport.UseExport)
                {
                    // Export and import addresses are of a different address type, so each one is
                    // wrapped in a NewAddressToWriteableAddressAdapter to fit this
                    // IWritableAddress sequence. A new adapter is made on every enumeration.
                    yield return
                        new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.TriggerAddress);

                    // The position address only counts when the export location comes from a
                    // register; other location types skip it.
                    if (_model.Normal.GuiExport.LocationType == CSVExportLocationType.RegisterLocation)
                    {
                        yield return
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.PositionAddress);
                    }

                    if (_model.Normal.GuiExport.UseRegSubDir)
                    {
                        yield return
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.SubDirAddress);
                    }

                    if (_model.Normal.GuiExport.UseProgress)
                    {
                        yield return
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.ProgressAddress);
                    }

                    if (_model.Normal.GuiExport.UseCustomFileName)
                    {
                        yield return
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.CustomFileNameAddress);
                    }
                }

                if (_model.Normal.GuiImport.UseImport)
                {
                    yield return
                        new NewAddressToWriteableAddressAdapter(_model.Normal.GuiImport.TriggerAddress);

                    // The path address has no flag of its own and is yielded whenever import is
                    // on.
                    yield return
                        new NewAddressToWriteableAddressAdapter(_model.Normal.GuiImport.PathAddress);

                    if (_model.Normal.GuiImport.UseProgress)
                    {
                        yield return
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiImport.ProgressAddress);
                    }
                }
            }

            // A model without data properties adds nothing here.
            if (_model.DataProperty != null)
            {
                // With DisContinNumber at 0, one address is yielded per formula data entry; any
                // other value yields only the single command operation address. For example, three
                // data entries with DisContinNumber 0 give three addresses, while DisContinNumber
                // 2 gives one.
                if (_model.DataProperty.DisContinNumber == 0)
                {
                    // An empty data list yields nothing in this branch.
                    if (_model.DataProperty.FormulaDataInfos.Count() > 0)
                    {
                        foreach (var t in _model.DataProperty.FormulaDataInfos)
                            yield return t.IAddress;
                    }
                }
                else
                {
                    yield return _model.DataProperty.ICommandOperationAddress;
                }
            }
        }

        /// <summary>
        /// Reports each address together with the location where it is set up, covering the Normal
        /// and CSV settings. The filter is passed on to AddressUtils.FindAddress for every address.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // Every result shares this prefix: the parent location, then a frame naming the
            // formula by Id and Name, then the Normal table. A status address match therefore sits
            // at parent, formula frame, Normal, StatusRegisterAddress.
            var location = parentLocation.AppendNew(new FormulaLocationFrame(_model.Id, _model.Normal.Name))
                .AppendNew(FormulaLocationTable.Normal);

            if (_model.Normal.IsClearAllFormulaAddress)
            {
                foreach (var result in AddressUtils.FindAddress(_model.Normal.AllFormulaAddress,
                    location.AppendNew(FormulaNormalLocationTable.AllAddress), filter))
                {
                    yield return result;
                }
            }

            if (_model.Normal.IsClearCurrentFormulaAddress)
            {
                foreach (var result in AddressUtils.FindAddress(_model.Normal.CurrentFormulaAddress,
                    location.AppendNew(FormulaNormalLocationTable.CurrentAddress), filter))
                {
                    yield return result;
                }
            }

            if (_model.Normal.IsUseExternalAddress)
            {
                foreach (var result in AddressUtils.FindAddress(_model.Normal.ExternalAddress,
                    location.AppendNew(FormulaNormalLocationTable.ExternalAddress), filter))
                {
                    yield return result;
                }
            }

            if (_model.Normal.IsUseOperationAddress)
            {
                foreach (var result in AddressUtils.FindAddress(_model.Normal.OperationAddress,
                    location.AppendNew(FormulaNormalLocationTable.OperationAddress), filter))
                {
                    yield return result;
                }
            }

            if (_model.Normal.IsUseStatusAddress)
            {
                foreach (var result in AddressUtils.FindAddress(_model.Normal.StatusAddress,
                    location.AppendNew(FormulaNormalLocationTable.StatusRegisterAddress), filter))
                {
                    yield return result;
                }
            }

            if (_model.Normal.IsEnableCsv)
            {
                if (_model.Normal.GuiExport.UseExport)
                {
                    // Export addresses get their entries from GuiExportLocationTable under the
                    // same Normal prefix, and they are wrapped in the adapter as in GetAddresses.
                    foreach (var result in AddressUtils.FindAddress(
                        new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.TriggerAddress),
                        location.AppendNew(GuiExportLocationTable.TriggerAddress), filter))
                    {
                        yield return result;
                    }

                    if (_model.Normal.GuiExport.UseProgress)
                    {
                        foreach (var result in AddressUtils.FindAddress(
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.ProgressAddress),
                            location.AppendNew(GuiExportLocationTable.ProgressAddress), filter))
                        {
                            yield return result;
                        }
                    }

                    if (_model.Normal.GuiExport.UseRegSubDir)
                    {
                        foreach (var result in AddressUtils.FindAddress(
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.SubDirAddress),
                            location.AppendNew(GuiExportLocationTable.SubDirAddress), filter))
                        {
                            yield return result;
                        }
                    }

                    // Uses the same location type test as GetAddresses, so both methods agree on
                    // when the position address counts.
                    if (_model.Normal.GuiExport.LocationType == CSVExportLocationType.RegisterLocation)
                    {
                        foreach (var result in AddressUtils.FindAddress(
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.PositionAddress),
                            location.AppendNew(GuiExportLocationTable.PositionAddress), filter))
                        {
                            yield return result;
                        }
                    }

                    if (_model.Normal.GuiExport.UseCustomFileName)
                    {
                        foreach (var result in AddressUtils.FindAddress(
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiExport.CustomFileNameAddress),
                            location.AppendNew(GuiExportLocationTable.CustomFileNameAddress), filter))
                        {
                            yield return result;
                        }
                    }
                }

                if (_model.Normal.GuiImport.UseImport)
                {
                    foreach (var result in AddressUtils.FindAddress(
                        new NewAddressToWriteableAddressAdapter(_model.Normal.GuiImport.TriggerAddress),
                        location.AppendNew(GuiImportLocationTable.TriggerAddress), filter))
                    {
                        yield return result;
                    }

                    // As in GetAddresses, the import path is searched whenever import is on, with
                    // no flag of its own.
                    foreach (var result in AddressUtils.FindAddress(
                        new NewAddressToWriteableAddressAdapter(_model.Normal.GuiImport.PathAddress),
                        location.AppendNew(GuiImportLocationTable.PathAddress), filter))
                    {
                        yield return result;
                    }

                    if (_model.Normal.GuiImport.UseProgress)
                    {
                        // The import progress address is found under its own ProgressAddress
                        // location entry, so results for it point back to the progress field.
                        foreach (var result in AddressUtils.FindAddress(
                            new NewAddressToWriteableAddressAdapter(_model.Normal.GuiImport.ProgressAddress),
                            location.AppendNew(GuiImportLocationTable.ProgressAddress), filter))
                        {
                            yield return result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the writable address stored at the given locating context through a new
        /// FormulaItemLocationManager over this model, and returns whatever options.Replace
        /// produces from it.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            return options.Replace(
                new FormulaItemLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
