/*
 * Resolves a location path inside one formula to the address object it names.
 * FormulaLibLocationManager picks the formula by id and hands the rest of the context here.
 * GetDataCore consumes a tab frame and then an identity frame, matches the identity against the
 * frames in FormulaNormalLocationTable, GuiImportLocationTable and GuiExportLocationTable, and
 * checks the matching feature flag on the formula's normal model. When no frames remain, the
 * address itself goes to the callback; otherwise AddressLocationManager resolves the rest of the
 * path. Import and export addresses are wrapped in NewAddressToWriteableAddressAdapter before they
 * are returned or handed on.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Formula
{
    /// <summary>
    /// Location manager for a single formula; every lookup reads the model's current normal
    /// settings, so a flag change applies to the next lookup.
    /// </summary>
    public class FormulaItemLocationManager : LocationManager
    {
        /// <summary>
        /// Formula whose normal settings supply every address this manager can return.
        /// </summary>
        private readonly IFormulaModel _model;

        public FormulaItemLocationManager([NotNull]IFormulaModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Returns true when the path resolves, false when the frame is known but its feature is
        /// switched off, and throws for an unknown identity frame. For example, a context holding
        /// the Normal tab and ExternalAddress, with IsUseExternalAddress set, calls getData with
        /// ExternalAddress and returns true; with the flag cleared it returns false and getData is
        /// not called.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // The tab frame comes first in the path and must be consumed so that the next Dequeue
            // reads the identity frame.
            var tab = locatingContext.Dequeue<TabItemLocationFrame>();

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            // Every branch below reads its flag and its address from this normal model.
            var normalModel = _model.Normal;
            // Each branch follows one pattern. If the address's flag is off, control falls through
            // to return false. If the flag is on and the context has no frames left, the address
            // goes to getData. Otherwise an AddressLocationManager for that address consumes the
            // remaining frames.
            if (frame == FormulaNormalLocationTable.ExternalAddress)
            {
                if (normalModel.IsUseExternalAddress)
                {
                    // No remaining frames means the path ends at the address itself, so the
                    // address object is the result.
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(normalModel.ExternalAddress);
                        return true;
                    }

                    // Further frames point inside the address, so that manager resolves them and
                    // its result becomes this method's result.
                    return new AddressLocationManager(normalModel.ExternalAddress).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == FormulaNormalLocationTable.AllAddress)
            {
                // The all-formula address is gated by the clear-all flag, not by a use flag.
                if (normalModel.IsClearAllFormulaAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(normalModel.AllFormulaAddress);
                        return true;
                    }

                    return new AddressLocationManager(normalModel.AllFormulaAddress).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == FormulaNormalLocationTable.CurrentAddress)
            {
                // Likewise, the current-formula address is reachable only while clearing the
                // current formula is enabled.
                if (normalModel.IsClearCurrentFormulaAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(normalModel.CurrentFormulaAddress);
                        return true;
                    }

                    return new AddressLocationManager(normalModel.CurrentFormulaAddress).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == FormulaNormalLocationTable.OperationAddress)
            {
                if (normalModel.IsUseOperationAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(normalModel.OperationAddress);
                        return true;
                    }

                    return new AddressLocationManager(normalModel.OperationAddress).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == FormulaNormalLocationTable.StatusRegisterAddress)
            {
                if (normalModel.IsUseStatusAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(normalModel.StatusAddress);
                        return true;
                    }

                    return new AddressLocationManager(normalModel.StatusAddress).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == FormulaNormalLocationTable.Initialization)
            {
                // Initialization has no address: the path counts as found, getData is not called,
                // and any frames left in the context are not consumed.
                return true;
            }
            else if (frame == GuiImportLocationTable.TriggerAddress)
            {
                // Import and export addresses are wrapped in a new
                // NewAddressToWriteableAddressAdapter on each call, both when returned directly
                // and when handed to AddressLocationManager.
                if (normalModel.GuiImport.UseImport)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(normalModel.GuiImport.TriggerAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(normalModel.GuiImport.TriggerAddress)).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == GuiExportLocationTable.TriggerAddress)
            {
                if (normalModel.GuiExport.UseExport)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.TriggerAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.TriggerAddress)).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == GuiExportLocationTable.ProgressAddress)
            {
                // Export progress has its own flag, separate from UseExport.
                if (normalModel.GuiExport.UseProgress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.ProgressAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.ProgressAddress)).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == GuiExportLocationTable.SubDirAddress)
            {
                if (normalModel.GuiExport.UseRegSubDir)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.SubDirAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.SubDirAddress)).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == GuiExportLocationTable.PositionAddress)
            {
                // The position address only applies when the export location type is RegisterLocation. With any
                // other location type the branch returns false.
                if (normalModel.GuiExport.LocationType == FenviDor.Hmi.Components.Parts.CSVExportLocationType.RegisterLocation)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.PositionAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.PositionAddress)).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == GuiExportLocationTable.CustomFileNameAddress)
            {
                if (normalModel.GuiExport.UseCustomFileName)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.CustomFileNameAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(normalModel.GuiExport.CustomFileNameAddress)).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == GuiImportLocationTable.PathAddress)
            {
                // The import path address shares the UseImport flag with the import trigger, while
                // import progress uses its own UseProgress flag.
                if (normalModel.GuiImport.UseImport)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(normalModel.GuiImport.PathAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(normalModel.GuiImport.PathAddress)).TryGetData<object>(locatingContext, getData);
                }
            }
            else if (frame == GuiImportLocationTable.ProgressAddress)
            {
                if (normalModel.GuiImport.UseProgress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(normalModel.GuiImport.ProgressAddress));
                        return true;
                    }

                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(normalModel.GuiImport.ProgressAddress)).TryGetData<object>(locatingContext, getData);
                }
            }
            else
            {
                // An identity frame with no branch above is treated as an error, not as a missing
                // location; this includes any frame added to the tables without a matching branch
                // here.
                throw new NotRecognizedLocationFrameException(frame);
            }

            // Reached only when the matched frame's flag is off, meaning the address is currently
            // not in use.
            return false;
        }
    }
}
