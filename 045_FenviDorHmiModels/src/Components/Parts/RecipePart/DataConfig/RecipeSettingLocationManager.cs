/*
 * Resolves a location path within a recipe setting to the data it names. It reads the leading
 * frames off the context and hands the rest to the manager of the nested part.
 */
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Locating;
using System;
using System.Linq;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig
{
    public class RecipeSettingLocationManager : LocationManager
    {
        readonly IRecipeSetting _model;

        public RecipeSettingLocationManager(IRecipeSetting model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Frames are dequeued in the order the address provider appends them: an identity
            // frame first, then, for numeric limits, an index frame.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityLocationFrame == RecipeSettingLocationTable.NumericLimit)
            {
                var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                return new NumericLimitLocaionManager(_model.RecipeConfigures.ToList()[index].NumericLimit).TryGetData(locatingContext, getData);
            }
            if (identityLocationFrame == RecipeSettingLocationTable.AsyncButtons)
            {
                // An AsyncButtons frame ends the lookup as found without calling getData.
                return true;
            }

            // Any other identity frame does not belong to this setting and throws.
            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
