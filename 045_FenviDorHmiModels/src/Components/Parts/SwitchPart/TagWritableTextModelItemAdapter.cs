/*
 * Wraps one ITagLanguageTextModel as an IWritableTextModelItem, so text-editing code can read and
 * change a tag's text, font, alignment and margin for one language. Each property reads or writes
 * the wrapped model directly, so several adapters over the same entry see each other's changes.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    public class TagWritableTextModelItemAdapter : IWritableTextModelItem
    {
        private readonly ITagLanguageTextModel _tagLanguageTextInfo;

        public int LanguageId { get { return _tagLanguageTextInfo.LanguageSN; } }

        public string Text
        {
            get { return _tagLanguageTextInfo.LanguageText; }
            set { _tagLanguageTextInfo.LanguageText = value; }
        }

        IReadonlyFont IReadonlyTextModelItem.Font { get { return Font; } }
        /// <summary>
        /// Returns the entry's font object itself, which is null when the entry was loaded without
        /// a font.
        /// </summary>
        public IWritableFont Font { get { return _tagLanguageTextInfo.FontInfo; } }

        public HorizontalAlignment HorizontalAlignment
        {
            // Uses the entry's own position, which Load leaves null when the DTO had none, so
            // TagHorizontalPosition must be set; the same holds for TagVerticalPosition below.
            get { return _tagLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType.GetHorizontalAlignment(); }
            set { _tagLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType = value.GetTagHorizontalAlignmentType(); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return _tagLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType.GetVerticalAlignment(); }
            set { _tagLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType = value.GetTagVerticalAlignmentType(); }
        }

        public Thickness Margin
        {
            // Unlike the alignment properties, this tolerates null positions: reading returns
            // zeros for a missing axis and writing skips it.
            get { return TagTextModelExtension.GetMargin(_tagLanguageTextInfo.TagHorizontalPosition, _tagLanguageTextInfo.TagVerticalPosition); }
            set { TagTextModelExtension.SetMargin(_tagLanguageTextInfo.TagHorizontalPosition, _tagLanguageTextInfo.TagVerticalPosition, value); }
        }

        public TagWritableTextModelItemAdapter([NotNull] ITagLanguageTextModel tagLanguageTextInfo)
        {
            if (tagLanguageTextInfo == null) throw new ArgumentNullException("tagLanguageTextInfo");
            // The language id is checked before the entry is stored, so an id that fails the check
            // stops construction.
            LanguageIdConstraint.CheckLanguageIdArgument(tagLanguageTextInfo.LanguageSN, "tagLanguageTextInfo.LanguageSN");

            _tagLanguageTextInfo = tagLanguageTextInfo;
        }
    }
}
