/*
 * Gathers the addresses used by a recipe query part, which are the addresses of its query, export
 * and import sections. GetAddresses lists them as one flat list. FindAddressesCore returns matches
 * tagged with locations built by appending RecipeQuery, RecipeExport or RecipeImport to the parent
 * location. ReplaceAddressCore follows such a location back through RecipeQueryLocationManager,
 * which dequeues those same frames, to find the address to swap.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.Query
{
    public class RecipeQueryAddressProvider : AddressProvider
    {
        private readonly IRecipeQuery _model;

        public RecipeQueryAddressProvider(IRecipeQuery model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The order is query, then export, then import, and a fresh section provider is
            // created on every call.
            var addresses = new List<IWritableAddress>();
            addresses.AddRange(new GuiQueryAddressProvider(_model.GuiQuery).GetAddresses());
            addresses.AddRange(new GuiExportAddressProvider(_model.GuiExport).GetAddresses());
            addresses.AddRange(new GuiImportAddressProvider(_model.GuiImport).GetAddresses());
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            [NotNull] Location parentLocation,
            [NotNull] Func<IAddress, bool> filter)
        {
            var addresses = new List<AddressSearchResult>();
            // For example, a match in the export section comes back with the location
            // parent/RecipeExport/..., which RecipeQueryLocationManager can later route to the
            // export section.
            addresses.AddRange(new GuiQueryAddressProvider(_model.GuiQuery).FindAddresses(
                parentLocation.AppendNew(RecipeQueryLocationTable.RecipeQuery), filter));
            addresses.AddRange(new GuiExportAddressProvider(_model.GuiExport).FindAddresses(
                parentLocation.AppendNew(RecipeQueryLocationTable.RecipeExport), filter));
            addresses.AddRange(new GuiImportAddressProvider(_model.GuiImport).FindAddresses(
                parentLocation.AppendNew(RecipeQueryLocationTable.RecipeImport), filter));
            return addresses;
        }

        protected override IAddress ReplaceAddressCore(
            [NotNull] LocatingContext locatingContext,
            [NotNull] AddressReplaceOptions options)
        {
            // The located object is read as IWritableAddress and passed to options.Replace, whose
            // result is returned.
            return options.Replace(
                new RecipeQueryLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
