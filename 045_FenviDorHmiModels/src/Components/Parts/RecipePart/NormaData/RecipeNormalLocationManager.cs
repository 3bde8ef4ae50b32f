/*
 * Resolves a location inside a recipe part's normal settings to the object it points at.
 * GetDataCore takes the next identity frame off the locating context and matches it against the
 * three frames in RecipeNormalLocationTable. It then hands the rest of the context to the location
 * manager for that branch. A frame that matches none of them throws
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData
{
    public class RecipeNormalLocationManager : LocationManager
    {
        private readonly IRecipeNormalSetting _model;

        public RecipeNormalLocationManager(IRecipeNormalSetting model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the frame, so the sub-manager only sees the frames after it. For
            // example, BrowseMode followed by a browse-mode frame reaches
            // BrowserModeLocationManager with only that second frame left.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == RecipeNormalLocationTable.BrowseMode)
            {
                return new BrowserModeLocationManager(_model.BrowseModel).TryGetData(locatingContext, getData);
            }
            if (locationFrame == RecipeNormalLocationTable.KeyBoard)
            {
                return new KeyBoardConfigLocationManager(_model.KeyBoradConfig).TryGetData(locatingContext, getData);
            }

            if (locationFrame == RecipeNormalLocationTable.TriggerAddressView)
            {
                // Unlike the other two branches, this one passes the whole settings model on, not
                // one child.
                return new RecipeShowModelManager(_model).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }

    public static class RecipeNormalLocationTable
    {
        /// <summary>
        /// Each getter builds a new frame from its name on every read.
        /// </summary>
        public static IdentityLocationFrame BrowseMode
        {
            get { return new IdentityLocationFrame("BrowseMode"); }
        }

        public static IdentityLocationFrame KeyBoard
        {
            get { return new IdentityLocationFrame("KeyBoard"); }
        }

        public static IdentityLocationFrame TriggerAddressView
        {
            get { return new IdentityLocationFrame("TriggerAddressView"); }
        }
    }
}
