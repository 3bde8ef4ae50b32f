/*
 * Holds the display settings for recipe data columns as CSLA business objects. Each setting row
 * carries a name, a data type, use and edit flags, per-language title texts, number formatting, a
 * numeric limit and address data. A row is loaded from a RecipeItemSettingDto through its
 * constructor and written back by SaveTo, so the two form a round trip. The list either wraps a
 * sequence of DTOs one for one, or builds default rows from resource strings for every configured
 * language. Format 0 gives two default rows and any other format gives three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig
{
    /// <summary>
    /// One configurable column of the recipe table. Values live in CSLA managed fields, so every
    /// accessor goes through GetProperty and SetProperty and is tracked by the framework.
    /// </summary>
    [Serializable]
    public class RecipeItemSettingData : ReversableBusinessBase<RecipeItemSettingData>,IRecipeItemSetting
    {
        #region Static Field Declaration
        /// <summary>
        /// Each registration ties a property to a CSLA managed field through the lambda. The
        /// accessors below must use these same PropertyInfo objects, or changes are not tracked.
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public static readonly PropertyInfo<string> DataItemNameProperty = RegisterProperty<string>(c => c.DataItemName);
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

        public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);

        public static readonly PropertyInfo<Guid> TitleDescriptionIdProperty = RegisterProperty<Guid>(c => c.TitleDescriptionId);
        /// <summary>
        /// Registered as a child relationship, so CSLA treats the language list as a child object
        /// of this row, and so does NumericLimit below.
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageDataList> LocalizedLanguageListProperty = RegisterProperty<LocalizedLanguageDataList>(c => c.LocalizedLanguageList, RelationshipTypes.Child);
        public static readonly PropertyInfo<string> FontColorProperty = RegisterProperty<string>(c => c.FontColor);
        /// <summary>
        /// The integer digit count keeps the identifier spelling IntergerPlace, and
        /// RecipeItemSettingDto uses the same spelling, so renaming it on one side alone breaks the
        /// mapping.
        /// </summary>
        public static readonly PropertyInfo<int> IntergerPlaceProperty = RegisterProperty<int>(c => c.IntergerPlace);
        public static readonly PropertyInfo<int> DecimalPlaceProperty = RegisterProperty<int>(c => c.DecimalPlace);
        public static readonly PropertyInfo<bool> IsLeadZeroProperty = RegisterProperty<bool>(c => c.IsLeadZero);
        public static readonly PropertyInfo<int> ColumnSpacingProperty = RegisterProperty<int>(c => c.ColumnSpacing);
        public static readonly PropertyInfo<NumericLimitData> NumericLimitProperty = RegisterProperty<NumericLimitData>(c => c.NumericLimit, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> IsEditProperty = RegisterProperty<bool>(c => c.IsEdit);
        /// <summary>
        /// Registered without the Child relationship, unlike LocalizedLanguageList and
        /// NumericLimit.
        /// </summary>
        public static readonly PropertyInfo<AddressData> AddressDataProperty = RegisterProperty<AddressData>(c => c.AddressData);
        #endregion

        #region Property
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set
            {
                SetProperty(IdProperty, value);
            }
        }

        public string DataItemName
        {
            get { return GetProperty(DataItemNameProperty); }
            set
            {
                SetProperty(DataItemNameProperty, value);
            }
        }

        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set
            {
                SetProperty(DataTypeProperty, value);
            }
        }

        public bool IsUse
        {
            get { return GetProperty(IsUseProperty); }
            set
            {
                SetProperty(IsUseProperty, value);
            }
        }
        public Guid TitleDescriptionId
        {
            get { return GetProperty(TitleDescriptionIdProperty); }
            set
            {
                SetProperty(TitleDescriptionIdProperty, value);
            }
        }
        public LocalizedLanguageDataList LocalizedLanguageList
        {
            get { return GetProperty(LocalizedLanguageListProperty); }
            set
            {

                SetProperty(LocalizedLanguageListProperty, value);
            }
        }

        public string FontColor
        {
            get { return GetProperty(FontColorProperty); }
            set
            {
                SetProperty(FontColorProperty, value);
            }
        }

        public int IntergerPlace
        {
            get { return GetProperty(IntergerPlaceProperty); }
            set
            {
                SetProperty(IntergerPlaceProperty, value);
            }
        }

        public int DecimalPlace
        {
            get { return GetProperty(DecimalPlaceProperty); }
            set
            {
                SetProperty(DecimalPlaceProperty, value);
            }
        }

        public bool IsLeadZero
        {
            get { return GetProperty(IsLeadZeroProperty); }
            set
            {
                SetProperty(IsLeadZeroProperty, value);
            }
        }

        public int ColumnSpacing
        {
            get { return GetProperty(ColumnSpacingProperty); }
            set
            {
                SetProperty(ColumnSpacingProperty, value);
            }
        }

        public NumericLimitData NumericLimit
        {
            get { return GetProperty(NumericLimitProperty); }
            set
            {

                SetProperty(NumericLimitProperty, value);
            }
        }

        /// <summary>
        /// Explicit interface member that returns the same NumericLimitData instance as the public
        /// property, typed as INumericLimitData and with no setter.
        /// </summary>
        INumericLimitData IRecipeItemSetting.NumericLimit
        {
            get { return NumericLimit; }
        }
        public bool IsEdit
        {
            get { return GetProperty(IsEditProperty); }
            set
            {
                SetProperty(IsEditProperty, value);
            }
        }
        public AddressData AddressData
        {
            get { return GetProperty(AddressDataProperty); }
            set
            {
                SetProperty(AddressDataProperty, value);
            }
        }

        #endregion

        #region 构造
        /// <summary>
        /// Copies every DTO field into managed properties. Nested DTOs are wrapped in newly built
        /// child objects, not kept by reference as DTOs.
        /// </summary>
        public RecipeItemSettingData([NotNull]RecipeItemSettingDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            // BypassPropertyChecks lets the setters load values without the property checks that
            // CSLA normally runs on a set, which suits an object still being built.
            using (BypassPropertyChecks)
            {
                DataItemName = dto.DataItemName;
                // FromDto converts the DTO enum into the model DataType. SaveTo applies the
                // reverse ToDto, so the two conversions must stay symmetric.
                DataType = dto.DataType.FromDto();
                IsUse = dto.IsUse;
                IsEdit = dto.IsEdit;
                TitleDescriptionId = dto.TitleDescriptionId;
                FontColor = dto.FontColor;
                IntergerPlace = dto.IntergerPlace;
                DecimalPlace = dto.DecimalPlace;
                IsLeadZero = dto.IsLeadZero;
                ColumnSpacing = dto.ColumnSpacing;
                LocalizedLanguageList = new LocalizedLanguageDataList(dto.LocalizedLanguageList);
                NumericLimit = new NumericLimitData(dto.NumericLimit);
                Id = dto.Id;
                // A missing address is replaced by one built from an empty AddressDto. AddressData
                // is therefore non-null after construction, and SaveTo calls AddressData.SaveTo()
                // with no null check.
                if (dto.AddressData != null)
                {
                    AddressData = new AddressData(dto.AddressData);
                }
                else
                {
                    AddressData = new AddressData(new AddressDto());
                }
                
            }
        }
        #endregion
        /// <summary>
        /// Builds a new DTO from the current values, the inverse of the constructor. Child objects
        /// are turned back into DTOs through their own SaveTo calls.
        /// </summary>
        public RecipeItemSettingDto SaveTo()
        {
            return new RecipeItemSettingDto
            {
                Id = Id,
                DataItemName = DataItemName,
                DataType = DataType.ToDto(),
                IsUse = IsUse,
                IsEdit = IsEdit,
                TitleDescriptionId = TitleDescriptionId,
                FontColor = FontColor,
                IntergerPlace = IntergerPlace,
                DecimalPlace = DecimalPlace,
                IsLeadZero = IsLeadZero,
                ColumnSpacing = ColumnSpacing,
                LocalizedLanguageList = LocalizedLanguageList.SaveTo(),
                NumericLimit = NumericLimit.SaveTo(),
                AddressData = AddressData.SaveTo()
            };
        }
        
    }
    /// <summary>
    /// Ordered collection of column settings. Rows keep the order in which they were added, and
    /// SaveTo writes them in that same order.
    /// </summary>
    [Serializable]
    public class RecipeItemSettingDataList : ReversableBusinessListBase<RecipeItemSettingDataList, RecipeItemSettingData>
    {
        /// <summary>
        /// Builds the default columns. When displayFormat is 0 it adds group number and recipe
        /// name. Any other value, negative ones included, adds group number, item name and item
        /// value. Each column's title list holds one entry per configured language.
        /// </summary>
        public RecipeItemSettingDataList(ILanguageConfigurationService languageConfigurationService,int displayFormat)
        {
            if (displayFormat == 0)
            {
                var localizedLanguageDtos = new List<LocalizedLanguageDto>();
                // For every language, one DTO is added per column text, and all languages get the
                // same parsed string. For example, two configured languages in format 0 give four
                // DTOs, and each filter below keeps two of them. With no languages configured, the
                // rows still get created but their title lists are empty.
                foreach (var configItem in languageConfigurationService.Configurations)
                {
                    localizedLanguageDtos.Add(new LocalizedLanguageDto
                    {
                        LanguageId = configItem.Id,
                        Text = StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}")
                    });
                    localizedLanguageDtos.Add(new LocalizedLanguageDto
                    {
                        LanguageId = configItem.Id,
                        Text = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}")

                    });
                }

                // Entries are split by comparing each Text with a fresh parse of the same resource
                // key. If two of the keys resolve to the same text, the filter matches the entries
                // of both columns.
                var firstDatas =localizedLanguageDtos.Where(x=>x.Text== StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}")).ToList();
                // The group number column leaves DataType at the DTO default, while the other
                // default columns set String. IsEdit is false here, so this column is not
                // editable.
                this.Add(new RecipeItemSettingData(new RecipeItemSettingDto
                {
                    DataItemName = StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}"),
                    ColumnSpacing = 10,
                    DecimalPlace = 0,
                    FontColor = "Black",
                    IsUse = true,
                    IsEdit = false,
                    LocalizedLanguageList = firstDatas,
                    NumericLimit = new NumericLimitDto { UseLimit = false }
                }));

                // Picks the recipe-name entries out of the combined list in the same way as the
                // group-number filter.
                var secondDatas = localizedLanguageDtos.Where(x => x.Text == StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}")).ToList();

                this.Add(new RecipeItemSettingData(new RecipeItemSettingDto
                {
                    DataItemName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}"),
                    ColumnSpacing = 10,
                    DecimalPlace = 0,
                    FontColor = "Black",
                    IsUse = true,
                    IsEdit = false,
                    LocalizedLanguageList = secondDatas,
                    NumericLimit = new NumericLimitDto { UseLimit = false },
                    DataType = DataTypeDto.String
                }));
            }
            else
            {
                // The same per-language expansion as the two-column branch, but with three texts
                // per language. For example, two languages give six DTOs, and each of the three
                // filters keeps two.
                var localizedLanguageDtos = new List<LocalizedLanguageDto>();
                foreach (var configItem in languageConfigurationService.Configurations)
                {
                    localizedLanguageDtos.Add(new LocalizedLanguageDto
                    {
                        LanguageId = configItem.Id,
                        Text = StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}")
                    });
                    localizedLanguageDtos.Add(new LocalizedLanguageDto
                    {
                        LanguageId = configItem.Id,
                        Text = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Name}")

                    });
                    localizedLanguageDtos.Add(new LocalizedLanguageDto
                    {
                        LanguageId = configItem.Id,
                        Text = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Value}")

                    });
                }

                var firstDatas = localizedLanguageDtos.Where(x => x.Text == StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}")).ToList();
                this.Add(new RecipeItemSettingData(new RecipeItemSettingDto
                {
                    DataItemName = StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}"),
                    ColumnSpacing = 10,
                    DecimalPlace = 0,
                    FontColor = "Black",
                    IsUse = true,
                    IsEdit = false,
                    LocalizedLanguageList = firstDatas,
                    NumericLimit = new NumericLimitDto { UseLimit = false }
                }));

                // The item-name column uses a different resource key from the recipe-name column
                // in format 0, so its title text differs too.
                var secondDatas = localizedLanguageDtos.Where(x => x.Text == StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Name}")).ToList();

                this.Add(new RecipeItemSettingData(new RecipeItemSettingDto
                {
                    DataItemName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Name}"),
                    ColumnSpacing = 10,
                    DecimalPlace = 0,
                    FontColor = "Black",
                    IsUse = true,
                    IsEdit = false,
                    LocalizedLanguageList = secondDatas,
                    NumericLimit = new NumericLimitDto { UseLimit = false },
                    DataType = DataTypeDto.String
                }));


                var thierdDatas = localizedLanguageDtos.Where(x => x.Text == StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Value}")).ToList();

                // The value column is the only default row with IsEdit set to true. Its type is
                // String, like the name columns.
                this.Add(new RecipeItemSettingData(new RecipeItemSettingDto
                {
                    DataItemName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Value}"),
                    ColumnSpacing = 10,
                    DecimalPlace = 0,
                    FontColor = "Black",
                    IsUse = true,
                    IsEdit = true,
                    LocalizedLanguageList = thierdDatas,
                    NumericLimit = new NumericLimitDto { UseLimit = false },
                    DataType = DataTypeDto.String
                }));
            }
        }

        /// <summary>
        /// Wraps each DTO in a new RecipeItemSettingData, in order. A null DTO element would throw
        /// from that constructor. The adds run inside the SuppressReverse scope, which the
        /// default-row constructor does not use.
        /// </summary>
        public RecipeItemSettingDataList([NotNull]IEnumerable<RecipeItemSettingDto> configureDtos)
        {
            if (configureDtos == null)
            {
                throw new ArgumentNullException("configureDtos");
            }
            using (SuppressReverse)
            {
                foreach (var recipeItemConfigureDto in configureDtos)
                {
                    this.Add(new RecipeItemSettingData(recipeItemConfigureDto));
                }
            }
        }
        /// <summary>
        /// Never returns null. An empty collection gives an empty list.
        /// </summary>
        [NotNull]
        public List<RecipeItemSettingDto> SaveTo()
        {
            // Converts each row with its own SaveTo in list order. This is the reverse of the DTO
            // constructor, so saving and reloading keeps the column order.
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
