/*
 * Builds the list of recipe item business objects from a RecipeItemSettingDataList. Load binds the
 * list to its data, then resolves one RecipeItemSettingInfo per record in order, loads it with the
 * same services and adds it. Each item's Parent is this list, and this list's Parent is the recipe
 * that the items' rules look up.
 */
namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
    using System;

    using Csla;

    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
    using FenviDor.Hmi.TextLibrary;

    using FenviDor.Model;

    public class RecipeItemSettingInfoList : DataModelListBase<
        RecipeItemSettingInfoList,
        RecipeItemSettingInfo,
        RecipeItemSettingDataList>
    {
        #region Fields

        private readonly IDependencyResolver _resolver;

        #endregion

        #region Constructors and Destructors

        public RecipeItemSettingInfoList([NotNull] IDependencyResolver resolver)
        {
            this._resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Version defaults to 1; only 0 changes the records before they are loaded.
        /// </summary>
        public RecipeItemSettingInfoList Load(
            [NotNull] RecipeItemSettingDataList dataList,
            ILanguageConfigurationService languageService,
            ITextLibraryService textService,
            IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService,
            int Version = 1)
        {
            this.Data = dataList ?? throw new ArgumentNullException(nameof(dataList));
            using (this.SuppressSyncData)
            {
                foreach (RecipeItemSettingData d in dataList)
                {
                    // For version 0 data, IsEdit is set to true on the record itself before the
                    // item copies it. So every loaded item is editable, and the stored data keeps
                    // true afterwards. Any other version keeps each record's stored IsEdit.
                    if (Version == 0)
                    {
                        d.IsEdit = true;
                    }
                    // Each record gets its own newly resolved item, so items share no state except
                    // the services passed in.
                    this.Add(this._resolver.Resolve<RecipeItemSettingInfo>().Load(d, languageService, textService,deviceService,addressLabelService));
                }
            }

            return this;
        }

        #endregion
    }
}
