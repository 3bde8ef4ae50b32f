/*
 * Resolves a location inside a recipe query part. GetDataCore removes the first identity frame
 * from the locating context and routes the remaining frames to the query, export or import
 * section's own location manager. Any other frame throws NotRecognizedLocationFrameException. The
 * frame names in RecipeQueryLocationTable are the ones RecipeQueryAddressProvider appends when it
 * builds locations, so those locations resolve here.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.Query
{
    public class RecipeQueryLocationManager : LocationManager
    {
        private readonly IRecipeQuery _model;

        public RecipeQueryLocationManager(IRecipeQuery model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Taking the frame off the context leaves only the deeper frames. For RecipeExport
            // followed by Password, GuiExportLocationManager receives only Password.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityLocationFrame == RecipeQueryLocationTable.RecipeQuery)
            {
                // The sub-manager's bool result is returned as is, and getData is passed through
                // unchanged.
                return new GuiQueryLocationManager(_model.GuiQuery).TryGetData(locatingContext, getData);
            }
            if (identityLocationFrame == RecipeQueryLocationTable.RecipeExport)
            {
                return new GuiExportLocationManager(_model.GuiExport).TryGetData(locatingContext, getData);
            }
            if (identityLocationFrame == RecipeQueryLocationTable.RecipeImport)
            {
                return new GuiImportLocationManager(_model.GuiImport).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }

    public class RecipeQueryLocationTable
    {
        /// <summary>
        /// A new frame with this name is created on every read.
        /// </summary>
        public static IdentityLocationFrame RecipeQuery
        {
            get { return new IdentityLocationFrame("RecipeQuery"); }
        }

        public static IdentityLocationFrame RecipeExport
        {
            get { return new IdentityLocationFrame("RecipeExport"); }
        }

        public static IdentityLocationFrame RecipeImport
        {
            get { return new IdentityLocationFrame("RecipeImport"); }
        }
    }
}
