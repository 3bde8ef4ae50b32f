/*
 * Adapts one TagStatusLanguageData entry to ITagLanguageTextModel by passing its language id and
 * text straight through. The font and position properties build a new adapter over the same data
 * on every read. Edits made through those adapters therefore change the data this object wraps.
 */
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models.Font;
using Torvoto.Annotations;
using System;
using System.Runtime.CompilerServices;
namespace FenviDor.Build.Adapter
{
    using FenviDor.Build.Common;

    public class TagLanguageTextInfoBuildAdapter : ITagLanguageTextModel
    {
        /// <summary>
        /// Read-only here; it comes from LanguageId on the wrapped data.
        /// </summary>
        public int LanguageSN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get
            {
                return this.TagStatusLanguage.LanguageId;
            }
        }

        public string LanguageText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get
            {
                return this.TagStatusLanguage.Text;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]

            set
            {
                this.TagStatusLanguage.Text = value;
            }
        }

        /// <summary>
        /// When UseFontStyle is set, the font is looked up by FontStyleName in the current
        /// project's font style library and converted with ToNewFontData. Otherwise the Font stored
        /// on the data is used. This path needs HmiServices.ProjectService.CurrentProject to be
        /// available, and two reads return two separate wrapper instances.
        /// </summary>
        public IWritableFont FontInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new TagTextFontInfoBuildAdapter(this.TagStatusLanguage.FontStyleInfo.UseFontStyle ? (INewFontInfoToNewFontData.ToNewFontData(HmiServices.ProjectService.CurrentProject.Services.FontStyleLibraryService.GetNewFontByFontStyleName(this.TagStatusLanguage.FontStyleInfo.FontStyleName))) : (this.TagStatusLanguage.FontStyleInfo.Font));
            }
        }

        private readonly TagStatusLanguageData tagStatusLanguage;

        /// <summary>
        /// A fresh adapter on each read, with no state of its own, so holding one keeps it in step
        /// with this object's data.
        /// </summary>
        public ITagHorizontalPositionModel TagHorizontalPosition
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get
            {
                return new TagHorizontalPositionBuildAdapter(this.TagStatusLanguage);
            }
        }

        public ITagVerticalPositionModel TagVerticalPosition
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get
            {
                return new TagVerticalPositionBuildAdapter(this.TagStatusLanguage);
            }
        }

        public TagStatusLanguageData TagStatusLanguage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get
            {
                return this.tagStatusLanguage;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        public TagLanguageTextInfoBuildAdapter([NotNull] TagStatusLanguageData tagStatusLanguageData)
        {
            // Rejects null so every property can use the wrapped data without checking.
            if (tagStatusLanguageData == null)
            {
                throw new ArgumentNullException("tagStatusLanguageData");
            }
            this.tagStatusLanguage = tagStatusLanguageData;
        }

    }
}
