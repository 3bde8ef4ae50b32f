/*
 * Editable CSLA models for a tag's statuses. Each TagStatusData holds an Id and a per-language
 * list of TagStatusLanguageData carrying text, alignments, margin and font style. Both types load
 * from a DTO in a constructor, under BypassPropertyChecks so CSLA rule and authorization checks
 * are skipped while loading, and write a new DTO back with SaveTo. The language type upgrades DTOs
 * whose Version is below 1 before loading, and always saves Version 1.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Font;
using FenviDor.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Font;

namespace FenviDor.Hmi.Models.Components.Parts.Tag
{
    [Serializable]
    public class TagStatusData : ReversableBusinessBase<TagStatusData>, ITagStatusData
    {
        /// <summary>
        /// Each public property is backed by a registered CSLA PropertyInfo and goes through
        /// GetProperty/SetProperty, so sets raise change notification and run the registered rules.
        /// </summary>
        public static readonly Csla.PropertyInfo<Int32> IdProperty = RegisterProperty<Int32>(c => c.Id);
        public Int32 Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public static readonly Csla.PropertyInfo<TagStatusLanguageDataList> ItemsProperty = RegisterProperty<TagStatusLanguageDataList>(c => c.Items);
        public TagStatusLanguageDataList Items
        {
            get { return GetProperty(ItemsProperty); }
            set { SetProperty(ItemsProperty, value); }
        }

        // ReSharper disable once ConvertPropertyToExpressionBody
        IEnumerable<IHasFontStyle> ITagStatusData.Items { get { return Items; } }

        /// <summary>
        /// Items comes from TagStatusLanguageDataList's default constructor, which needs a current
        /// project with language configurations; Id stays 0 unless the caller sets it.
        /// </summary>
        public TagStatusData()
        {
            Items = new TagStatusLanguageDataList();
        }

        /// <summary>
        /// A null dto throws; dto.Items is handed to the list constructor, which also throws on
        /// null.
        /// </summary>
        public TagStatusData([NotNull] TagStatusDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));
            using (BypassPropertyChecks)
            {
                Id = dto.Id;
                Items = new TagStatusLanguageDataList(dto.Items);
            }
        }

        /// <summary>
        /// Builds a fresh DTO; the nested list is produced by Items.SaveTo.
        /// </summary>
        [NotNull]
        public TagStatusDto SaveTo()
        {
            return new TagStatusDto
            {
                Id = Id,
                Items = Items.SaveTo()
            };
        }
    }

    [Serializable]
    public class TagStatusLanguageData : ReversableBusinessBase<TagStatusLanguageData>, IHasFontStyle
    {
        public static readonly Csla.PropertyInfo<Int32> LanguageIdProperty = RegisterProperty<Int32>(c => c.LanguageId);
        public Int32 LanguageId
        {
            get { return GetProperty(LanguageIdProperty); }
            set { SetProperty(LanguageIdProperty, value); }
        }

        public static readonly Csla.PropertyInfo<string> TextProperty = RegisterProperty<string>(c => c.Text);
        public String Text
        {
            get { return GetProperty(TextProperty); }
            set { SetProperty(TextProperty, value); }
        }

        #region font stuff

        /// <summary>
        /// Font is separate from FontStyleInfo.Font: neither the DTO constructor nor SaveTo reads
        /// or writes it.
        /// </summary>
        public static readonly Csla.PropertyInfo<NewFontData> FontProperty = RegisterProperty<NewFontData>(c => c.Font);
        [CanBeNull]
        public NewFontData Font
        {
            get { return GetProperty(FontProperty); }
            set { SetProperty(FontProperty, value); }
        }

        public static readonly Csla.PropertyInfo<System.Windows.HorizontalAlignment> HorizontalAlignmentProperty = RegisterProperty<System.Windows.HorizontalAlignment> (c => c.HorizontalAlignment);
        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            get { return GetProperty(HorizontalAlignmentProperty); }
            set { SetProperty(HorizontalAlignmentProperty, value); }
        }

        public static readonly Csla.PropertyInfo<System.Windows.VerticalAlignment> VerticalAlignmentProperty = RegisterProperty<System.Windows.VerticalAlignment>(c => c.VerticalAlignment);
        public System.Windows.VerticalAlignment VerticalAlignment
        {
            get { return GetProperty(VerticalAlignmentProperty); }
            set { SetProperty(VerticalAlignmentProperty, value); }
        }

        public static readonly Csla.PropertyInfo<NewThicknessData> MarginProperty = RegisterProperty<NewThicknessData>(c => c.Margin);
        public NewThicknessData Margin
        {
            get { return GetProperty(MarginProperty); }
            set { SetProperty(MarginProperty, value); }
        }

        #endregion

        /// <summary>
        /// Registered with the LazyLoad relationship type; the parameterless constructor does not
        /// set it, so it stays null until assigned.
        /// </summary>
        public static readonly Csla.PropertyInfo<NewFontWithFontStyleData> FontStyleInfoProperty = RegisterProperty<NewFontWithFontStyleData>(c => c.FontStyleInfo, Csla.RelationshipTypes.LazyLoad);
        public NewFontWithFontStyleData FontStyleInfo
        {
            get { return GetProperty(FontStyleInfoProperty); }
            set { SetProperty(FontStyleInfoProperty, value); }
        }

        #region IHasFontStyle Members

        // ReSharper disable once ConvertPropertyToExpressionBody
        INewFontWithFontStyleData IHasFontStyle.FontStyleInfo { get { return FontStyleInfo; } }

        #endregion

        /// <summary>
        /// Only the alignments are set here; TagStatusLanguageDataList's default constructor fills
        /// in font style and margin as well.
        /// </summary>
        public TagStatusLanguageData()
        {
            HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            VerticalAlignment = System.Windows.VerticalAlignment.Center;
        }

        public TagStatusLanguageData([NotNull] TagStatusLanguageDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));
            // A Version below 1 is read as the older layout, in which only Font is filled. Font is
            // copied into a new font style DTO that replaces any FontStyleInfo the DTO carried.
            // This changes the caller's dto object.
            if (dto.Version < 1)
            {
                var style = new FenviDor.Font.NewFontWithFontStyleDto();
                style.Font = dto.Font;
                dto.FontStyleInfo = style;
            }

            using (BypassPropertyChecks)
            {
                LanguageId = dto.LanguageId;
                Text = dto.Text;
                HorizontalAlignment = dto.HorizontalAlignment.FromDto();
                VerticalAlignment = dto.VerticalAlignment.FromDto();
                // Margin and FontStyleInfo are wrapped in new data objects built from the DTO
                // parts; a null part is passed straight to those constructors.
                Margin = new NewThicknessData(dto.Margin);

                FontStyleInfo = new NewFontWithFontStyleData(dto.FontStyleInfo);
            }
        }

        /// <summary>
        /// Stamps Version 1 so a reload skips the upgrade step; Margin and FontStyleInfo must be
        /// non-null, since SaveTo is called on both.
        /// </summary>
        [NotNull]
        public TagStatusLanguageDto SaveTo()
        {
            return new TagStatusLanguageDto
            {
                LanguageId = LanguageId,
                Text = Text,
                HorizontalAlignment = HorizontalAlignment.ToDto(),
                VerticalAlignment = VerticalAlignment.ToDto(),
                Margin = Margin.SaveTo(),
                FontStyleInfo = FontStyleInfo.SaveTo(),
                Version = 1
            };
        }
    }
}
