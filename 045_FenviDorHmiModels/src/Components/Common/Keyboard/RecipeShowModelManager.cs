/*
 * Resolves one locating frame against a recipe setting model. When the frame is the
 * trigger-address view and the model is normal recipe data with display format 1 and an entered
 * address, it passes the data source address, wrapped as a writeable address, to the caller's
 * callback.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;

namespace FenviDor.Hmi.Models.Components.Common.Keyboard
{
    public class RecipeShowModelManager : Locating.LocationManager//使用配方字段显示时定位模型管理器
    {
        private readonly Hmi.Components.Parts.Recipe.Normal.IRecipeNormalSetting _model;

        /// <summary>
        /// A null model throws at once, so _model is never null afterwards.
        /// </summary>
        public RecipeShowModelManager(Hmi.Components.Parts.Recipe.Normal.IRecipeNormalSetting model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this._model = model;
        }

        protected override Boolean GetDataCore([NotNull]LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // With no frame left to consume, locating ends successfully without calling getData.
            if (!locatingContext.HasFrame)
            {
                return true;
            }
            var frame = locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
            if (frame == RecipeNormalLocationTable.TriggerAddressView)
            {
                var recipeNormalData = this._model as RecipeNormalData;
                // If the model is not RecipeNormalData, the cast yields null and the method
                // returns false instead of throwing.
                if (recipeNormalData != null && recipeNormalData.ShowDataConfig != null && recipeNormalData.ShowDataConfig.DisplayFormat == 1 && recipeNormalData.IsEnterAddress)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(recipeNormalData.DataSourceAddress));
                    return true;
                }
                return false;
            }
            // Any other frame is not handled by this manager and throws.
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(frame);
        }
    }
}
