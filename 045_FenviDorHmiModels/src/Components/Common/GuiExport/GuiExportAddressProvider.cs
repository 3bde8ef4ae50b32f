/*
 * Lists, searches and replaces the addresses held by a GUI export setting, read through the
 * IGuiExport model given to the constructor. GetAddresses and FindAddressesCore test the same
 * flags in the same order, so both cover the same enabled fields and both yield nothing while
 * UseExport is false. Each address is wrapped in a NewAddressToWriteableAddressAdapter before it
 * leaves this class. FindAddressesCore tags each hit with a location built from a
 * GuiExportLocationTable frame. ReplaceAddressCore resolves a locating context back to one address
 * through GuiExportLocationManager and passes it to the replace options.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Csla.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Components.Common.GuiExport
{
    public class GuiExportAddressProvider : AddressProvider
    {
        /// <summary>
        /// Read on every call and never cached, so results follow the model's current flags.
        /// </summary>
        private readonly FenviDor.Hmi.Components.Parts.Recipe.Query.IGuiExport _model;

        public GuiExportAddressProvider([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:検証済みのパラメータ", Justification = "Of course this validated."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:検証済みのパラメータ", Justification = "Of course this validated.")] FenviDor.Hmi.Components.Parts.Recipe.Query.IGuiExport model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }
            _model = model;
        }

        public override System.Collections.Generic.IEnumerable<IWritableAddress> GetAddresses()
        {
            // Entries come in the order progress, subdirectory, trigger, position, file name.
            // Example: export on, progress off, subdirectory on, LocationType other than
            // RegisterLocation and custom file name off gives two entries, subdirectory then
            // trigger.
            var addresses = new System.Collections.Generic.List<IWritableAddress>();

            if (_model.UseExport)
            {
                if (_model.UseProgress)
                {
                    addresses.Add(new NewAddressToWriteableAddressAdapter(_model.ProgressAddress));
                }

                if (_model.UseRegSubDir)
                {
                    addresses.Add(new NewAddressToWriteableAddressAdapter(_model.SubDirAddress));
                }

                // The trigger is the one address included whenever export is on, with no flag of
                // its own.
                addresses.Add(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress));

                // The position address belongs to the setting only when the location is read from
                // a register.
                if (_model.LocationType == Hmi.Components.Parts.CSVExportLocationType.RegisterLocation)
                {
                    addresses.Add(new NewAddressToWriteableAddressAdapter(_model.PositionAddress));
                }

                if (_model.UseCustomFileName)
                {
                    addresses.Add(new NewAddressToWriteableAddressAdapter(_model.CustomFileNameAddress));
                }
            }

            return addresses;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:外部から visible なメソッドで引数を検証してください", 
            Justification = "一応外部公開を指定しているメソッドなんで、必要なんだけど、外部公開メソッドないし")]
        protected override System.Collections.Generic.IEnumerable<AddressSearchResult> FindAddressesCore(
            [Torvoto.Annotations.NotNull] Location parentLocation, [Torvoto.Annotations.NotNull] 
            Func<IAddress, bool> filter
            )
        {
            var list = new System.Collections.Generic.List<AddressSearchResult>();

            // Only parentLocation is tested here; filter is handed to AddressUtils.FindAddress as
            // given.
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            if (_model.UseExport)
            {
                if (_model.UseProgress)
                {
                    // Each address is paired with the frame for the same field, so the location it
                    // is reported under names that field.
                    list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.ProgressAddress), parentLocation.AppendNew(GuiExportLocationTable.ProgressAddress), filter));
                }

                if (_model.UseRegSubDir)
                {
                    list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.SubDirAddress), parentLocation.AppendNew(GuiExportLocationTable.SubDirAddress), filter));
                }

                list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress), parentLocation.AppendNew(GuiExportLocationTable.TriggerAddress), filter));

                if (_model.LocationType == Hmi.Components.Parts.CSVExportLocationType.RegisterLocation)
                {
                    list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.PositionAddress), parentLocation.AppendNew(GuiExportLocationTable.PositionAddress), filter));   
                }

                if (_model.UseCustomFileName)
                {
                    list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.CustomFileNameAddress), parentLocation.AppendNew(GuiExportLocationTable.CustomFileNameAddress), filter));   
                }
            }

            return list;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:外部から visible なメソッドで引数を検証してください",
            Justification = "一応外部公開を指定しているメソッドなんで、必要なんだけど、外部公開メソッドないし")]
        protected override IAddress ReplaceAddressCore(
            [Torvoto.Annotations.NotNull] LocatingContext locatingContext, 
            [Torvoto.Annotations.NotNull] AddressReplaceOptions options
            )
        {
            // A new manager per call sees the current model, and the locating context selects
            // which address is resolved.
            var manager = new GuiExportLocationManager(_model);
            var data = manager.GetData<IWritableAddress>(locatingContext);
            // The resolved address goes to options.Replace with null as the second argument, and
            // that result is returned.
            return options.Replace(data, null);
        }
    }
}
