/*
 * Holds the recipe part's common settings (language, label use, list title and fonts, row and
 * column spacing, character encoding and colour) as framework-managed properties, filled from a
 * RecipeCommonSettingData by Load. Load copies the stored values and builds font lists through the
 * resolver, but only builds the lists the stored flags call for. Afterwards, changes to
 * IsShowTitle and IsListFontSameAsTitle set TitleFonts or ListFonts to null or restore them in
 * PropertyHasChanged. Two private backup fields, shared between those branches, keep a list that
 * was set to null so that switching back restores it instead of building a new one. Turning
 * IsUseUnicode on clears both high/low exchange flags.
 */
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.LocalizedFont;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Model;
using System;
using System.Linq.Expressions;
using Csla.Core;

namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
    public class RecipeCommonSettingInfo : DataModelBase<RecipeCommonSettingInfo, RecipeCommonSettingData>, IRecipeCommonSetting
    {
        #region PropertyInfo

        /// <summary>
        /// Each setting is a registered managed property, so assignments made outside Load go
        /// through SetProperty and then through the PropertyHasChanged override below.
        /// </summary>
        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty =
            RegisterProperty<bool>(c => c.IsLanguageIndependent);

        public bool IsLanguageIndependent
        {
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        public static readonly PropertyInfo<int> DisplayLanguageProperty =
            RegisterProperty<int>(c => c.DisplayLanguage);

        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseLabelProperty =
            RegisterProperty<bool>(c => c.UseLabel);

        public bool UseLabel
        {
            get { return GetProperty(UseLabelProperty); }
            set { SetProperty(UseLabelProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsShowTitleProperty =
            RegisterProperty<bool>(c => c.IsShowTitle);

        public bool IsShowTitle
        {
            get { return GetProperty(IsShowTitleProperty); }
            set { SetProperty(IsShowTitleProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsListFontSameAsTitleProperty =
            RegisterProperty<bool>(c => c.IsListFontSameAsTitle);

        public bool IsListFontSameAsTitle
        {
            get { return GetProperty(IsListFontSameAsTitleProperty); }
            set { SetProperty(IsListFontSameAsTitleProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so the font list is handled as a child object of
        /// this one; it can be null, depending on IsShowTitle and IsListFontSameAsTitle.
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontInfoList> TitleFontsProperty =
            RegisterProperty<LocalizedFontInfoList>(c => c.TitleFonts, RelationshipTypes.Child);

        public LocalizedFontInfoList TitleFonts
        {
            get { return GetProperty(TitleFontsProperty); }
            set { SetProperty(TitleFontsProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedFontInfoList> ListFontsProperty =
            RegisterProperty<LocalizedFontInfoList>(c => c.ListFonts, RelationshipTypes.Child);

        public LocalizedFontInfoList ListFonts
        {
            get { return GetProperty(ListFontsProperty); }
            set { SetProperty(ListFontsProperty, value); }
        }

        public static readonly PropertyInfo<int> RowSpacingProperty =
            RegisterProperty<int>(c => c.RowSpacing);

        public int RowSpacing
        {
            get { return GetProperty(RowSpacingProperty); }
            set { SetProperty(RowSpacingProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsColumnSpacingSameProperty =
            RegisterProperty<bool>(c => c.IsColumnSpacingSame);

        public bool IsColumnSpacingSame
        {
            get { return GetProperty(IsColumnSpacingSameProperty); }
            set { SetProperty(IsColumnSpacingSameProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseUnicodeProperty =
            RegisterProperty<bool>(c => c.IsUseUnicode);

        public bool IsUseUnicode
        {
            get { return GetProperty(IsUseUnicodeProperty); }
            set { SetProperty(IsUseUnicodeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsHighLowExchangeProperty =
            RegisterProperty<bool>(c => c.IsHighLowExchange);

        public bool IsHighLowExchange
        {
            get { return GetProperty(IsHighLowExchangeProperty); }
            set { SetProperty(IsHighLowExchangeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsGbHighLowExchangeProperty =
            RegisterProperty<bool>(c => c.IsGbHighLowExchange);

        public bool IsGbHighLowExchange
        {
            get { return GetProperty(IsGbHighLowExchangeProperty); }
            set { SetProperty(IsGbHighLowExchangeProperty, value); }
        }

        public static readonly PropertyInfo<string> SelectedColorProperty =
            RegisterProperty<string>(c => c.SelectedColor);

        public string SelectedColor
        {
            get { return GetProperty(SelectedColorProperty); }
            set { SetProperty(SelectedColorProperty, value); }
        }

        #endregion

        /// <summary>
        /// Creates the LocalizedFontInfoList instances needed by Load and by the restore paths in
        /// PropertyHasChanged.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        public RecipeCommonSettingInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
        }


        /// <summary>
        /// Copies every stored setting into the managed properties and returns this same instance,
        /// so construction and loading can be chained; deviceService and addressLabelService are
        /// accepted but not used in the body.
        /// </summary>
        public RecipeCommonSettingInfo Load([NotNull]RecipeCommonSettingData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            // The source object is kept in Data, and a null argument throws before any property is
            // touched.
            Data = data ?? throw new ArgumentNullException("data");
            // The block bypasses the framework's property checks while the stored values are
            // written.
            using (BypassPropertyChecks)
            {
                //全般設定
                IsLanguageIndependent = data.IsLanguageIndependent;
                DisplayLanguage = data.DisplayLanguage;
                UseLabel = data.UseLabel;

                //レシピ一覧設定
                IsShowTitle = data.IsShowTitle;
                // Title fonts and IsListFontSameAsTitle are read only when the title is shown;
                // with a hidden title, TitleFonts is left unassigned and IsListFontSameAsTitle
                // keeps its current value (false on a new instance).
                if (IsShowTitle)
                {
                    IsListFontSameAsTitle = data.IsListFontSameAsTitle;
                    TitleFonts = _resolver.Resolve<LocalizedFontInfoList>().Load(data.TitleFonts);
                }

                // The content font list is built only when it is not shared with the title; for
                // example, stored IsShowTitle true and IsListFontSameAsTitle true leaves ListFonts
                // unassigned, while a hidden title on a new instance always builds it.
                if (!IsListFontSameAsTitle)
                {
                    ListFonts = _resolver.Resolve<LocalizedFontInfoList>().Load(data.ListFonts);
                }

                RowSpacing = data.RowSpacing;
                IsColumnSpacingSame = data.IsColumnSpacingSame;

                //表示設定
                IsUseUnicode = data.IsUseUnicode;
                IsGbHighLowExchange = data.IsGbHighLowExchange;
                IsHighLowExchange = data.IsHighLowExchange;
                SelectedColor = data.SelectedColor;
            }
            return this;
        }

        /// <summary>
        /// The backups persist across toggles, so hiding and re-showing the title, or sharing and
        /// un-sharing the list font, hands back the same list object rather than defaults.
        /// </summary>
        private LocalizedFontInfoList _preTitleFonts;   //IsShowTitelがFalseになった場合、やTitleFonts本文のフォント設定と対応付けるためのバックアップ
        private LocalizedFontInfoList _preListFonts;    //IsListFontSameAsTitleがTrueになったばあい、やListFonts本文のフォント設定と対応付けるためのバックアップ

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Hiding the title moves TitleFonts into its backup and sets it to null, and the
            // content text then needs its own fonts.
            if (property == IsShowTitleProperty)
            {
                // レシピ一覧のタイトルのフォントは、タイトルの表示/非表示に応じて、フォント/IsListFontSameAsTitle/フォントの状態を復帰する
                if (!IsShowTitle)
                {
                    //非表示の場合
                    _preTitleFonts = TitleFonts;
                    TitleFonts = null;
                    // If the content was sharing the title font, ListFonts is null here; it is
                    // restored from the backup, or built as a default list for DisplayLanguage
                    // when no backup exists.
                    if (ListFonts == null)
                    {
                        ListFonts = _preListFonts ?? _resolver.Resolve<LocalizedFontInfoList>().Load(new LocalizedFontDataList(DisplayLanguage));
                    }
                }
                else
                {
                    //表示状態に復帰する
                    //非表示の時に、レシピ一覧の内容のフォントがタイトルのフォントと同じであれば、ここでnullになっているので、Titleのフォントはデフォルトのままにする必要がある
                    TitleFonts = _preTitleFonts ?? _resolver.Resolve<LocalizedFontInfoList>().Load(new LocalizedFontDataList(DisplayLanguage));

                    //非表示の時に、レシピ一覧の内容でフォントがIsListFontSameAsTitleがTrueではなかった場合、ここでListFontsがnullになってる状態はおきないのに、念のためチェックを入れる
                    if (!IsListFontSameAsTitle && ListFonts == null)
                    {
                        // On re-show, TitleFonts comes back from the backup or as a default list;
                        // a separate content list that is somehow null gets the same treatment,
                        // while a shared one stays as it is.
                        ListFonts = _preListFonts ?? _resolver.Resolve<LocalizedFontInfoList>().Load(new LocalizedFontDataList(DisplayLanguage));
                    }
                }
            }
            else if (property == IsListFontSameAsTitleProperty)
            {
                // Sharing the title font backs up ListFonts and sets it to null; un-sharing brings
                // back the backup, or a default list for DisplayLanguage if none was saved.
                if (IsListFontSameAsTitle)
                {
                    //レシピ一覧の内容のフォントがTitleフォントと同じ
                    _preListFonts = ListFonts;
                    ListFonts = null;
                }
                else
                {
                    //ユーザー希望により新規作成
                    ListFonts = _preListFonts ?? _resolver.Resolve<LocalizedFontInfoList>().Load(new LocalizedFontDataList(DisplayLanguage));
                }
            }
            else if (property == IsUseUnicodeProperty)
            {
                // Unicode and both byte-swap options are kept from being on together: setting
                // IsUseUnicode to true forces both exchange flags to false, while setting it to
                // false leaves them unchanged.
                if (IsUseUnicode)
                {
                    // hmi_01nmp-2403: UseUnicode = true and HighLowExchange = true and GbHighLowExchange = true
                    // this case → reset HighLow swap.
                    // result: UseUnicode = true and HighLowExchange = false and GbHighLowExchange = false
                    IsHighLowExchange = false;
                    IsGbHighLowExchange = false;
                }
            }

            // The base call runs after the adjustments above.
            base.PropertyHasChanged(property);
        }
    }
}
