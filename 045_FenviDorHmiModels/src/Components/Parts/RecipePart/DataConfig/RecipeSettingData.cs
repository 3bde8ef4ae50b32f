/*
 * Holds a recipe part's settings as a serializable CSLA object: an optional recipe id, a display
 * format, a version number, and two child objects for the common settings and the per-item
 * settings. Both the dto constructor and SaveTo deal with the children only when RecipeId is
 * non-null and not Guid.Empty. With no recipe selected, only the id, the display format and the
 * version are loaded and saved.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig
{
    /// <summary>
    /// Marked Serializable so that CSLA can move or copy the object graph, together with its child
    /// objects, by serialization.
    /// </summary>
    [Serializable]
    public class RecipeSettingData : ReversableBusinessBase<RecipeSettingData>, IRecipeSetting
    {
        public static readonly PropertyInfo<Guid?> RecipeIdProperty = RegisterProperty<Guid?>(c => c.RecipeId);
        /// <summary>
        /// Id of Recipe
        /// </summary>
        public Guid? RecipeId
        {
            get
            {
                return GetProperty(RecipeIdProperty);
            }
            set
            {
                SetProperty(RecipeIdProperty, value);
            }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the common-setting object as part of
        /// this object's state.
        /// </summary>
        public static readonly PropertyInfo<RecipeCommonSettingData> RecipeCommonSettingProperty = RegisterProperty<RecipeCommonSettingData>(c => c.RecipeCommonSetting, RelationshipTypes.Child);
        /// <summary>
        /// Settings for common option of Recipe
        /// </summary>
        public RecipeCommonSettingData RecipeCommonSetting
        {
            get
            {
                return GetProperty(RecipeCommonSettingProperty);
            }
            set
            {
                SetProperty(RecipeCommonSettingProperty, value);
            }
        }

        public static readonly PropertyInfo<RecipeItemSettingDataList> RecipeItemSettingListProperty = RegisterProperty<RecipeItemSettingDataList>(c => c.RecipeItemSettingList, RelationshipTypes.Child);
        /// <summary>
        /// Settings for sections of Recipe
        /// </summary>
        public RecipeItemSettingDataList RecipeItemSettingList
        {
            get
            {
                return GetProperty(RecipeItemSettingListProperty);
            }
            set
            {
                SetProperty(RecipeItemSettingListProperty, value);
            }
        }

        public static readonly PropertyInfo<int> VersionProperty = RegisterProperty<int>(c => c.Version, RelationshipTypes.Child);
        /// <summary>
        /// Version of this setting structure.
        /// </summary>
        public int Version
        {
            get
            {
                return GetProperty(VersionProperty);
            }
            set
            {
                SetProperty(VersionProperty, value);
            }
        }
        IRecipeCommonSetting IRecipeSetting.RecipeCommonSetting
        {
            get { return RecipeCommonSetting; }
        }

        IEnumerable<IRecipeItemSetting> IRecipeSetting.RecipeConfigures
        {
            get { return RecipeItemSettingList; }
        }

        /// <summary>
        /// The value is stored as a plain int and passed through both the constructor and SaveTo
        /// without interpretation.
        /// </summary>
        public static readonly PropertyInfo<int> displayFormatProperty = RegisterProperty<int>(c => c.DisplayFormat);
        public int DisplayFormat
        {
            get { return GetProperty(displayFormatProperty); }
            set { SetProperty(displayFormatProperty, value); }
        }

        public RecipeSettingData()
        {
            // A new instance starts at version 1; no recipe id or child objects are set.
            Version = 1;
        }
        public RecipeSettingData([NotNull] RecipeSettingDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                RecipeId = dto.RecipeId;
                // Child objects are built only for a real recipe id. For example, a dto with
                // RecipeId equal to Guid.Empty leaves RecipeCommonSetting and
                // RecipeItemSettingList unloaded, and its child dto values are never read.
                if (dto.RecipeId != null && dto.RecipeId != Guid.Empty)
                {
                    RecipeCommonSetting = new RecipeCommonSettingData(dto.RecipeCommonSetting);
                    RecipeItemSettingList = new RecipeItemSettingDataList(dto.RecipeItemSettingList);
                }
                // DisplayFormat and Version are copied whether or not a recipe id is present.
                DisplayFormat = dto.DisplayFormat;
                Version = dto.Version;
            }
        }

        public RecipeSettingDto SaveTo()
        {
            var dto =
                new RecipeSettingDto
                {
                    RecipeId = RecipeId,
                    DisplayFormat = DisplayFormat
                };
            
            // Uses the same condition as the constructor. For example, with RecipeId null the dto
            // carries only RecipeId, DisplayFormat and Version, and neither child's SaveTo is
            // called.
            if (RecipeId != null && RecipeId != Guid.Empty)
            {
                dto.RecipeCommonSetting = RecipeCommonSetting.SaveTo();
                dto.RecipeItemSettingList = RecipeItemSettingList.SaveTo();
            }
            // Version is written on every path, so a dto with no recipe still records the version
            // of the settings structure.
            dto.Version = Version;
            return dto;
        }
    }
}
