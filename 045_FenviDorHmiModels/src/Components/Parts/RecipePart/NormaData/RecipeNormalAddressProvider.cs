/*
 * Gathers the PLC addresses that a recipe display's normal setting refers to, so that address
 * listing, searching and replacing can reach them. Two child providers do the actual work: one
 * walks the browse-mode model and one walks the recipe show model, and both read the same setting
 * object. Finding extends the caller's location with a frame for each part, so every hit records
 * which part it came from. Replacing works differently: the location manager resolves the one
 * address named by the locating context, and the replace options then rewrite it.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData
{
    public class RecipeNormalAddressProvider : AddressProvider
    {
        /// <summary>
        /// The setting object shared by every child provider this class creates; it is never null
        /// after construction.
        /// </summary>
        private readonly IRecipeNormalSetting _model;

        public RecipeNormalAddressProvider(IRecipeNormalSetting model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// The browse-mode addresses come first, followed by the show-model addresses. New child
        /// providers are built on each call, so the result always reflects the model's current
        /// state.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();
            result.AddRange(new BrowserModeAddressProvider(_model.BrowseModel).GetAddresses());
            result.AddRange(new RecipeShowModelAddressProvider(_model).GetAddresses());
            return result;
        }

        /// <summary>
        /// Each part searches under its own location frame, BrowseMode or TriggerAddressView, so a
        /// hit can later be located again under the same path.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            result.AddRange(new BrowserModeAddressProvider(_model.BrowseModel).FindAddresses(parentLocation.AppendNew(RecipeNormalLocationTable.BrowseMode), filter));
            result.AddRange(new RecipeShowModelAddressProvider(_model).FindAddresses(parentLocation.AppendNew(RecipeNormalLocationTable.TriggerAddressView), filter));
            return result;
        }
        /// <summary>
        /// The location manager resolves the target address from the locating context; the options
        /// then decide what replaces it.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            return options.Replace(new RecipeNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
