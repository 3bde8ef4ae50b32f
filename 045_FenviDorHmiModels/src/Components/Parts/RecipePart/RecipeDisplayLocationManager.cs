/*
 * Follows a location path into a recipe display model. It takes the first frame as a tab-item
 * frame and passes the rest of the locating context to the location manager for that tab. Four
 * tabs delegate to their own managers, and the RecipeSetting tab returns true directly. The frames
 * come from RecipeDisplayLocationTable, the same table RecipeDisplayAddressProvider uses when it
 * builds locations. CanLocate answers ILocationChecker through the base class's IsLoactionValid,
 * so validity uses the same locating rules as data lookup.
 */
namespace FenviDor.Hmi.Models.Components.Parts.RecipePart
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Locating;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Locating;
    using Models.Components.Parts.RecipePart.NormaData;
    using Models.Components.Parts.RecipePart.Query;
    using FenviDor.Hmi.Components.Parts.Recipe;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.ControlSetting;

    public class RecipeDisplayLocationManager : LocationManager, ILocationChecker
    {
        private readonly IRecipeDisplayModel _model;
        public RecipeDisplayLocationManager([NotNull] IRecipeDisplayModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {

            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // The as cast yields null for a frame of any other type, not an InvalidCastException.
            var locationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (locationFrame == RecipeDisplayLocationTable.RecipeNormalSetting)
            {
                return new RecipeNormalLocationManager(
                    _model.RecipeNormalSetting).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == RecipeDisplayLocationTable.RecipeQuery)
            {
                return new RecipeQueryLocationManager(
                    _model.RecipeQuery).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == RecipeDisplayLocationTable.TableDrawing)
            {
                // The TableDrawing frame leads to the printing settings under TableDrawing,
                // matching how the address provider built that location.
                return new PrinttingSettingLocationManager(_model.TableDrawing.PrinttingSettingInfo).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == RecipeDisplayLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == RecipeDisplayLocationTable.ControlSettings)
            {
                return new ControlSettingsPropertyLocationManager(_model.ControlSettings).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == RecipeDisplayLocationTable.RecipeSetting)
            {
                return true;
            }
            // An unmatched frame throws, and the exception carries the frame that failed to match.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
        public bool CanLocate(LocatingContext locatingContext)
        {
            return this.IsLoactionValid(locatingContext);
        }
    }
}
