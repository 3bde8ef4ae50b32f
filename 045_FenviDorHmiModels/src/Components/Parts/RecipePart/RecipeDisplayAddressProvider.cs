/*
 * Collects, searches and replaces writable addresses across the six parts of a recipe display
 * model: normal setting, recipe setting, query, display settings, printing settings reached
 * through TableDrawing, and control settings. Each part gets a new address provider of its own
 * kind, and the results are merged into one list. Lists are filled eagerly, so the model is read
 * when a method is called. FindAddress tags each part with a frame from
 * RecipeDisplayLocationTable. ReplaceAddress passes the location to RecipeDisplayLocationManager,
 * which expects those same frames.
 */
namespace FenviDor.Hmi.Models.Components.Parts.RecipePart
{
    using System;
    using System.Collections.Generic;
    using Torvoto.Annotations;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Locating;
    using FenviDor.Locating;
    using FenviDor.Hmi.Components.Parts.Recipe;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.ControlSetting;

    public class RecipeDisplayAddressProvider : IComponentAddressProvider
    {
        private readonly IRecipeDisplayModel _model;
        public RecipeDisplayAddressProvider([NotNull] IRecipeDisplayModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            // The order of the AddRange calls sets the order of the returned addresses, with
            // normal-setting addresses first and control-setting addresses last.
            List<IWritableAddress> list = new List<IWritableAddress>();
            list.AddRange(new RecipeNormalAddressProvider(_model.RecipeNormalSetting).GetAddresses());
            list.AddRange(new RecipeSettingAddressProvider(_model.RecipeSetting).GetAddresses());
            list.AddRange(new RecipeQueryAddressProvider(_model.RecipeQuery).GetAddresses());
            list.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            // TableDrawing is dereferenced directly, so it must be non-null or this throws a
            // NullReferenceException.
            list.AddRange(new PrinttingSettingAddressProvider(_model.TableDrawing.PrinttingSettingInfo).GetAddresses());
            list.AddRange(new ControlSettingAddressProvider(_model.ControlSettings).GetAddresses());
            return list;
        }

        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool isnext = false;
            List<AddressSearchResult> results = new List<AddressSearchResult>();
            if (UniqueId.HasValue && UniqueId != default(Guid))
            {
                var value = _model.UniqueId;
                if (UniqueId != value)
                {
                    return results;
                }
                isnext = true;
            }
            if (isnext)
            {
                return results;
            }
            // Only a null or Guid.Empty UniqueId reaches this point; any other value has already
            // returned the empty list.
            results.AddRange(new RecipeNormalAddressProvider(_model.RecipeNormalSetting).FindAddresses(options, parentLocation.AppendNew(RecipeDisplayLocationTable.RecipeNormalSetting)));
            results.AddRange(new RecipeSettingAddressProvider(_model.RecipeSetting).FindAddresses(options, parentLocation.AppendNew(RecipeDisplayLocationTable.RecipeSetting)));
            results.AddRange(new RecipeQueryAddressProvider(_model.RecipeQuery).FindAddresses(options, parentLocation.AppendNew(RecipeDisplayLocationTable.RecipeQuery)));
            results.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(RecipeDisplayLocationTable.DisplaySettings)));
            // Printing settings are found under the TableDrawing frame, and the location manager
            // maps that frame back to PrinttingSettingInfo.
            results.AddRange(new PrinttingSettingAddressProvider(_model.TableDrawing.PrinttingSettingInfo).FindAddresses(options, parentLocation.AppendNew(RecipeDisplayLocationTable.TableDrawing)));
            results.AddRange(new ControlSettingAddressProvider(_model.ControlSettings).FindAddresses(options, parentLocation.AppendNew(RecipeDisplayLocationTable.ControlSettings)));
            return results;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var manager = new RecipeDisplayLocationManager(_model);
            // The manager uses the frames appended in FindAddress to reach the single address,
            // which options.Replace then rewrites.
            return options.Replace(manager.GetData<IWritableAddress>(locatingContext));
        }

        public IEnumerable<FenviDor.Hmi.Address.IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotImplementedException();
        }
    }
}
