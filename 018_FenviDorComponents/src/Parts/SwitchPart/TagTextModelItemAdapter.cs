/*
 * Exposes one language entry of a tag state as a text model item, passing text, font, alignment
 * and margin reads and writes straight through to the wrapped TagLanguageTextInfo.
 * TagTextModelAdapter creates one per entry with a language serial above zero, and its AddItem
 * finds the new instance by LanguageId. The static registration turns changes of the underlying
 * entry into change notifications of the matching adapter properties, so listeners see edits made
 * either through the adapter or directly on the entry.
 */
using System;
using System.Windows;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class TagTextModelItemAdapter :
        ReactiveObject, ITextModelItem, IWritableTextModelItem
    {
        private TagLanguageTextInfo _tagLanguageTextInfo;
        static TagTextModelItemAdapter()
        {
            // Margin listens on both alignment types and both margins because its getter derives
            // one Thickness from all four; a change to any of them re-raises Margin.
            Register<TagTextModelItemAdapter>()
                .Call(t => t.OnPropertyChanged(() => t.Text))
                    .OnChanged(t => t.TagLanguageTextInfo.LanguageText)
                .Call(t => t.OnPropertyChanged(() => t.Font))
                    .OnChanged(t => t.TagLanguageTextInfo.FontInfo)
                .Call(t => t.OnPropertyChanged(() => t.HorizontalAlignment))
                    .OnChanged(t => t.TagLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType)
                .Call(t => t.OnPropertyChanged(() => t.VerticalAlignment))
                    .OnChanged(t => t.TagLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType)
                .Call(t => t.OnPropertyChanged(() => t.Margin))
                    .OnChanged(t => t.TagLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType)
                    .OnChanged(t => t.TagLanguageTextInfo.TagHorizontalPosition.Margin)
                    .OnChanged(t => t.TagLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType)
                    .OnChanged(t => t.TagLanguageTextInfo.TagVerticalPosition.Margin);
        }

        public string Text
        {
            get { return TagLanguageTextInfo.LanguageText; }
            set { TagLanguageTextInfo.LanguageText = value; }
        }

        /// <summary>
        /// Both explicit interface members return the same font info object, so the writable and
        /// read-only views of the font share one instance.
        /// </summary>
        IWritableFont IWritableTextModelItem.Font
        {
            get { return Font; }
        }

        IReadonlyFont IReadonlyTextModelItem.Font
        {
            get { return Font; }
        }

        public IEditableFontInfo Font
        {
            get { return TagLanguageTextInfo.FontInfo; }
        }

        #region Implementation of ITextPosition

        public HorizontalAlignment HorizontalAlignment
        {
            get { return TagLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType.GetHorizontalAlignment(); }
            set { TagLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType = value.GetTagHorizontalAlignmentType(); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return TagLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType.GetVerticalAlignment(); }
            set { TagLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType = value.GetTagVerticalAlignmentType(); }
        }

        public Thickness Margin
        {
            get { return TagLanguageTextInfo.TagHorizontalPosition.GetMargin(TagLanguageTextInfo.TagVerticalPosition); }
            // The setter splits the Thickness back onto the horizontal and vertical positions
            // through SetMargin.
            set { TagLanguageTextInfo.TagHorizontalPosition.SetMargin(TagLanguageTextInfo.TagVerticalPosition, value); }
        }

        #endregion

        /// <summary>
        /// Copied from LanguageSN once in the constructor; a later change to LanguageSN does not
        /// update it, and the registration does not cover it.
        /// </summary>
        public int LanguageId { get; private set; }

        [NotNull]
        public TagLanguageTextInfo TagLanguageTextInfo
        {
            get { return _tagLanguageTextInfo; }
            private set
            {
                if (ReferenceEquals(value, _tagLanguageTextInfo)) return;

                _tagLanguageTextInfo = value;
                OnPropertyChanged(() => TagLanguageTextInfo);
            }
        }

        public TagTextModelItemAdapter(
            [NotNull] TagLanguageTextInfo tagLanguageTextInfo)
        {
            if (tagLanguageTextInfo == null) throw new ArgumentNullException(
                "tagLanguageTextInfo");

            // The serial is checked before LanguageId or the entry is stored.
            tagLanguageTextInfo.LanguageSN.CheckLanguageIdArgument(
                "tagLanguageTextInfo.LanguageSN");

            LanguageId = tagLanguageTextInfo.LanguageSN;

            // The private setter is used only here, so each adapter stays bound to one entry for
            // its lifetime.
            this.TagLanguageTextInfo = tagLanguageTextInfo;
        }
    }
}
