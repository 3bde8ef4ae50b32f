/*
 * Lets address search and replace reach the data source address of a recipe display setting. It
 * does so only when the model is a RecipeNormalData with a display config, the display format is
 * KeyboardDisplay and IsEnterAddress is set; otherwise it offers no addresses. The address is
 * wrapped in NewAddressToWriteableAddressAdapter, and found results are located under the
 * TriggerAddressView frame. Replacement resolves the location back through
 * RecipeNormalLocationManager.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.BrowserMode
{
    public class RecipeShowModelAddressProvider : AddressProvider
    {
        private readonly IRecipeNormalSetting _model;

        public RecipeShowModelAddressProvider(IRecipeNormalSetting model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Models of any other IRecipeNormalSetting type, or without a ShowDataConfig, give an
            // empty sequence.
            var recipeNormalData = _model as RecipeNormalData;
            if (recipeNormalData?.ShowDataConfig == null)
            {
                yield break;
            }
            if (recipeNormalData.ShowDataConfig.DisplayFormat == (int) ShowModelDataDisplayStyle.KeyboardDisplay &&
                recipeNormalData.IsEnterAddress)
            {
                yield return new NewAddressToWriteableAddressAdapter(recipeNormalData.DataSourceAddress);
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            var recipeNormalData = _model as RecipeNormalData;
            if (recipeNormalData?.ShowDataConfig == null)
            {
                return result;
            }
            if (recipeNormalData.ShowDataConfig.DisplayFormat == (int) ShowModelDataDisplayStyle.KeyboardDisplay &&
                recipeNormalData.IsEnterAddress)
            {
                // The same conditions as in GetAddresses apply, so listing and search agree on
                // whether the address exists. Each search wraps the address in a new adapter.
                result.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(recipeNormalData.DataSourceAddress), parentLocation.AppendNew(RecipeNormalLocationTable.TriggerAddressView), filter));
            }
            return result;
        }

        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var other = new RecipeNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(other, null);
        }
    }
}
