/*
 * Lists and searches the writable addresses of a recipe setting, which come only from the numeric
 * limits of configuration items whose IsUse flag is set. A NumericLimitAddressProvider produces
 * each item's addresses. Search results are located by a NumericLimit frame followed by the item's
 * index, which is the same path RecipeSettingLocationManager reads back when ReplaceAddressCore
 * resolves the address to replace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig
{
    public class RecipeSettingAddressProvider : AddressProvider
    {
        readonly IRecipeSetting _model;

        public RecipeSettingAddressProvider(IRecipeSetting model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // A null RecipeConfigures yields no addresses instead of throwing.
            if (_model.RecipeConfigures != null)
            {
                foreach (var dataConfigItemSetting in _model.RecipeConfigures)
                {
                    if (dataConfigItemSetting.IsUse)
                    {
                        foreach (var address in new NumericLimitAddressProvider(dataConfigItemSetting.NumericLimit).GetAddresses())
                        {
                            yield return address;
                        }
                    }
                }
            }
            yield break;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var dataConfigItemSettings = _model.RecipeConfigures.ToArray();
            // The index is the item's position in the full list, counting unused items too, so it
            // matches the lookup in RecipeSettingLocationManager. For example, with the first item
            // unused and the second used, the second item is located at index 1.
            for (var i = 0; i < _model.RecipeConfigures.Count(); i++)
            {
                if (dataConfigItemSettings[i].IsUse)
                {
                    foreach (var addressSearchResult in new NumericLimitAddressProvider(dataConfigItemSettings[i].NumericLimit).FindAddresses(parentLocation.AppendNew(RecipeSettingLocationTable.NumericLimit).AppendNew(new IndexLocationFrame(i)), filter))
                    {
                        yield return addressSearchResult;
                    }
                }
            }
            yield break;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new RecipeSettingLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
