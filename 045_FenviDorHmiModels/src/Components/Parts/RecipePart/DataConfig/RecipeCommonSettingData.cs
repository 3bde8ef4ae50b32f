/*
 * Holds the common display settings of a recipe part as a CSLA business object and converts them
 * to and from RecipeCommonSettingDto. Each setting is a registered managed property that is read
 * and written through GetProperty and SetProperty, and the two font lists are registered as child
 * objects. One constructor fills defaults for a language, the other loads a dto, and SaveTo writes
 * a dto back. Loading and saving branch the same way on IsShowTitle and IsListFontSameAsTitle, so
 * only the font lists those flags call for are built or written.
 */
using System;
using Csla;
using FenviDor.Components.Common.LocalizedFont;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig
{
    [Serializable]
    public class RecipeCommonSettingData : ReversableBusinessBase<RecipeCommonSettingData>, IRecipeCommonSetting
    {
        #region IsLanguageIndependent

        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty =
            RegisterProperty<bool>(c => c.IsLanguageIndependent);

        /// <summary>
        /// 是否语种无关
        /// </summary>
        public bool IsLanguageIndependent
        {
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        #endregion

        #region DisplayLanguage

        /// <summary>
        /// Loaded from the dto unconditionally, but SaveTo writes it only when
        /// IsLanguageIndependent is true.
        /// </summary>
        public static readonly PropertyInfo<int> DisplayLanguageProperty =
            RegisterProperty<int>(c => c.DisplayLanguage);

        /// <summary>
        /// 显示语言(IsLanguageIndependent为true时有效)
        /// </summary>
        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty, value); }
        }

        #endregion

        #region UseLabel

        public static readonly PropertyInfo<bool> UseLabelProperty =
            RegisterProperty<bool>(c => c.UseLabel);

        /// <summary>
        /// 是否使用Label
        /// </summary>
        public bool UseLabel
        {
            get { return GetProperty(UseLabelProperty); }
            set { SetProperty(UseLabelProperty, value); }
        }

        #endregion

        #region IsShowTitle

        public static readonly PropertyInfo<bool> IsShowTitleProperty =
            RegisterProperty<bool>(c => c.IsShowTitle);

        /// <summary>
        /// 是否显示标题项
        /// </summary>
        public bool IsShowTitle
        {
            get { return GetProperty(IsShowTitleProperty); }
            set { SetProperty(IsShowTitleProperty, value); }
        }

        #endregion

        #region TitleFonts

        /// <summary>
        /// Registered as a child relationship, so the framework treats the list as part of this
        /// object's state, for example in dirty and validity tracking and in undo.
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontDataList> TitleFontsProperty =
            RegisterProperty<LocalizedFontDataList>(c => c.TitleFonts, RelationshipTypes.Child);

        /// <summary>
        /// 标题字体(仅当IsShowTitle为true时有效)
        /// </summary>
        public LocalizedFontDataList TitleFonts
        {
            get { return GetProperty(TitleFontsProperty); }
            set { SetProperty(TitleFontsProperty, value); }
        }

        #endregion

        #region ListFonts

        /// <summary>
        /// Also a child, and it may stay null after a dto is loaded with IsShowTitle and
        /// IsListFontSameAsTitle both true.
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontDataList> ListFontsProperty =
            RegisterProperty<LocalizedFontDataList>(c => c.ListFonts, RelationshipTypes.Child);

        /// <summary>
        /// 列表字体(非IsListFontSameAsTitle时有效)
        /// </summary>
        public LocalizedFontDataList ListFonts
        {
            get { return GetProperty(ListFontsProperty); }
            set { SetProperty(ListFontsProperty, value); }
        }

        #endregion

        #region IsListFontSameAsTitle

        public static readonly PropertyInfo<bool> IsListFontSameAsTitleProperty =
            RegisterProperty<bool>(c => c.IsListFontSameAsTitle);

        /// <summary>
        /// 列表字体是否同标题项
        /// </summary>
        public bool IsListFontSameAsTitle
        {
            get { return GetProperty(IsListFontSameAsTitleProperty); }
            set { SetProperty(IsListFontSameAsTitleProperty, value); }
        }

        #endregion

        #region RowSpacing

        /// <summary>
        /// The language constructor sets this to 5, and loading and saving copy it as it is; no
        /// range is checked here.
        /// </summary>
        public static readonly PropertyInfo<int> RowSpacingProperty =
            RegisterProperty<int>(c => c.RowSpacing);

        /// <summary>
        /// 行间距
        /// </summary>
        public int RowSpacing
        {
            get { return GetProperty(RowSpacingProperty); }
            set { SetProperty(RowSpacingProperty, value); }
        }

        #endregion

        #region IsColumnSpacingSame

        public static readonly PropertyInfo<bool> IsColumnSpacingSameProperty =
            RegisterProperty<bool>(c => c.IsColumnSpacingSame);

        /// <summary>
        /// 列间距是否相同
        /// </summary>
        public bool IsColumnSpacingSame
        {
            get { return GetProperty(IsColumnSpacingSameProperty); }
            set { SetProperty(IsColumnSpacingSameProperty, value); }
        }

        #endregion

        #region IsUseUnicode

        public static readonly PropertyInfo<bool> IsUseUnicodeProperty =
            RegisterProperty<bool>(c => c.IsUseUnicode);

        public bool IsUseUnicode
        {
            get { return GetProperty(IsUseUnicodeProperty); }
            set { SetProperty(IsUseUnicodeProperty, value); }
        }

        #endregion

        #region IsHighLowExchange

        public static readonly PropertyInfo<bool> IsHighLowExchangeProperty =
            RegisterProperty<bool>(c => c.IsHighLowExchange);

        /// <summary>
        /// 是否高低字节交换
        /// </summary>
        public bool IsHighLowExchange
        {
            get { return GetProperty(IsHighLowExchangeProperty); }
            set { SetProperty(IsHighLowExchangeProperty, value); }
        }

        #endregion

        #region IsGbHighLowExchange

        public static readonly PropertyInfo<bool> IsGbHighLowExchangeProperty =
            RegisterProperty<bool>(c => c.IsGbHighLowExchange);

        /// <summary>
        /// GB平台是否使用16位高低字节交换
        /// </summary>
        public bool IsGbHighLowExchange
        {
            get { return GetProperty(IsGbHighLowExchangeProperty); }
            set { SetProperty(IsGbHighLowExchangeProperty, value); }
        }

        #endregion

        #region SelectedColor

        /// <summary>
        /// Kept as a string: the language constructor sets "Blue", and the dto constructor copies
        /// whatever the dto holds.
        /// </summary>
        public static readonly PropertyInfo<string> SelectedColorProperty =
            RegisterProperty<string>(c => c.SelectedColor);

        /// <summary>
        /// 选中行的颜色
        /// </summary>
        public string SelectedColor
        {
            get { return GetProperty(SelectedColorProperty); }
            set { SetProperty(SelectedColorProperty, value); }
        }

        #endregion

        /// <summary>
        /// Builds a fresh setting for one language. Example: languageId 2 gives TitleFonts and
        /// ListFonts for language 2, DisplayLanguage 2, RowSpacing 5, UseLabel true and
        /// SelectedColor "Blue", while the remaining flags keep the bool default false.
        /// </summary>
        public RecipeCommonSettingData(int languageId, int count)
        {
            TitleFonts = new LocalizedFontDataList(languageId);
            ListFonts = new LocalizedFontDataList(languageId);
            UseLabel = true;
            SelectedColor = "Blue";
            DisplayLanguage = languageId;
            RowSpacing = 5;
        }

        /// <summary>
        /// Loads a saved setting; a null dto throws ArgumentNullException before any property is
        /// set.
        /// </summary>
        public RecipeCommonSettingData([Torvoto.Annotations.NotNull] RecipeCommonSettingDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // BypassPropertyChecks makes the setters below skip the framework's authorization and
            // rule checks and change notifications while the loaded values are copied in.
            using (BypassPropertyChecks)
            {
                IsLanguageIndependent = dto.IsLanguageIndependent;
                DisplayLanguage = dto.DisplayLanguage;
                UseLabel = dto.UseLabel;
                IsShowTitle = dto.IsShowTitle;

                // Only the font lists that the flags need are built, and the other stays null.
                // Example: IsShowTitle true with IsListFontSameAsTitle true loads TitleFonts
                // alone; IsShowTitle false loads ListFonts alone and leaves IsListFontSameAsTitle
                // false, because the dto value is not read.
                if (dto.IsShowTitle)
                {
                    TitleFonts = new LocalizedFontDataList(dto.TitleFonts);
                    IsListFontSameAsTitle = dto.IsListFontSameAsTitle;
                    if (!dto.IsListFontSameAsTitle)
                    {
                        ListFonts = new LocalizedFontDataList(dto.ListFonts);
                    }
                }
                else
                {
                    // Without a title, the list font is always taken from the dto, whatever
                    // IsListFontSameAsTitle holds there.
                    ListFonts = new LocalizedFontDataList(dto.ListFonts);
                }

                RowSpacing = dto.RowSpacing;
                IsColumnSpacingSame = dto.IsColumnSpacingSame;
                IsUseUnicode = dto.IsUseUnicode;
                IsHighLowExchange = dto.IsHighLowExchange;
                IsGbHighLowExchange = dto.IsGbHighLowExchange;
                SelectedColor = dto.SelectedColor;
            }
        }

        /// <summary>
        /// Produces a dto from the current values: plain flags, RowSpacing and SelectedColor are
        /// copied unconditionally, while DisplayLanguage and the font lists depend on the flags
        /// checked below.
        /// </summary>
        public RecipeCommonSettingDto SaveTo()
        {
            var dto = new RecipeCommonSettingDto
            {
                IsLanguageIndependent = IsLanguageIndependent,
                UseLabel = UseLabel,
                IsShowTitle = IsShowTitle,
                RowSpacing = RowSpacing,
                IsColumnSpacingSame = IsColumnSpacingSame,
                IsUseUnicode = IsUseUnicode,
                IsHighLowExchange = IsHighLowExchange,
                IsGbHighLowExchange = IsGbHighLowExchange,
                SelectedColor = SelectedColor
            };

            if (IsLanguageIndependent)
            {
                // When the flag is false this is skipped, so reloading the dto sets
                // DisplayLanguage to the dto's own default rather than the value held here.
                dto.DisplayLanguage = DisplayLanguage;
            }

            // This mirrors the branching in the dto constructor. An unset font list is saved as
            // the other font list, so the dto constructor can load it again.
            if (IsShowTitle)
            {
                // Example: an object loaded from a dto with IsShowTitle false has a null
                // TitleFonts; if IsShowTitle is later set to true, ListFonts is saved as the title
                // font.
                dto.TitleFonts = (TitleFonts ?? ListFonts).SaveTo();
                // IsListFontSameAsTitle is written only in this branch, so a dto saved with
                // IsShowTitle false carries the dto's default for it.
                dto.IsListFontSameAsTitle = IsListFontSameAsTitle;
                if (!IsListFontSameAsTitle)
                {
                    dto.ListFonts = (ListFonts ?? TitleFonts).SaveTo();
                }
            }
            else
            {
                dto.ListFonts = (ListFonts ?? TitleFonts).SaveTo();
            }

            return dto;
        }
    }
}
