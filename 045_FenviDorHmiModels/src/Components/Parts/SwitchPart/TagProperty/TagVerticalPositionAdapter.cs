/*
 * Presents a tag's vertical alignment and margin as a single alignment choice and a single margin
 * value for the editing model. Both are computed on the fly from the wrapped
 * TagStatusLanguageData, with no state of their own. The static registration raises change
 * notifications for these computed properties whenever the underlying alignment or margin sides
 * change. The margin's meaning depends on the alignment, so the alignment should be set before the
 * margin.
 */
using System;
using System.Windows;
using ContinuousLinq.Reactive;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    public class TagVerticalPositionAdapter : ReactiveObject, ITagVerticalPositionModel
    {
        private TagStatusLanguageData _tagStatusLanguage;

        /// <summary>
        /// Maps WPF VerticalAlignment to the tag's three-way type; anything other than Top or
        /// Bottom, such as Stretch, reads as Center.
        /// </summary>
        public TagVerticalAlignmentType TagVerticalAlignmentType {
            get {
                switch (TagStatusLanguage.VerticalAlignment) {
                    case VerticalAlignment.Top:
                        return TagVerticalAlignmentType.Top;
                    case VerticalAlignment.Bottom:
                        return TagVerticalAlignmentType.Bottom;
                    default:
                        return TagVerticalAlignmentType.Center;
                }
            }
            set {
                switch (value) {
                    case TagVerticalAlignmentType.Top:
                        TagStatusLanguage.VerticalAlignment = VerticalAlignment.Top;
                        break;
                    case TagVerticalAlignmentType.Bottom:
                        TagStatusLanguage.VerticalAlignment = VerticalAlignment.Bottom;
                        break;
                    default:
                        TagStatusLanguage.VerticalAlignment = VerticalAlignment.Center;
                        break;
                }
            }
        }

        /// <summary>
        /// Exposes only the margin on the side the tag is aligned to; a centred tag always reports
        /// 0.
        /// </summary>
        public double Margin {
            get {
                switch (TagStatusLanguage.VerticalAlignment) {
                    case VerticalAlignment.Top:
                        return TagStatusLanguage.Margin.Top;
                    case VerticalAlignment.Bottom:
                        return TagStatusLanguage.Margin.Bottom;
                    default:
                        return 0d;
                }
            }
            // Writes the value to the aligned side and zeroes the other. For example, with Bottom
            // alignment, setting 5 gives Top 0 and Bottom 5, and with Center both sides become 0.
            // Changing the alignment afterwards does not move the value to the new side.
            set {
                switch (TagStatusLanguage.VerticalAlignment) {
                    case VerticalAlignment.Top:
                        TagStatusLanguage.Margin.Top = value;
                        TagStatusLanguage.Margin.Bottom = 0d;
                        break;
                    case VerticalAlignment.Bottom:
                        TagStatusLanguage.Margin.Top = 0d;
                        TagStatusLanguage.Margin.Bottom = value;
                        break;
                    default:
                        TagStatusLanguage.Margin.Top = 0d;
                        TagStatusLanguage.Margin.Bottom = 0d;
                        break;
                }
            }
        }

        public TagStatusLanguageData TagStatusLanguage {
            get { return _tagStatusLanguage; }
            set {
                // Re-assigning the same data object raises no notification.
                if (value == _tagStatusLanguage) return;
                _tagStatusLanguage = value;
                OnPropertyChanged(()=>TagStatusLanguage);
            }
        }

        public TagVerticalPositionAdapter([NotNull] TagStatusLanguageData tagStatusLanguageData)
        {
            if (tagStatusLanguageData == null) throw new ArgumentNullException("tagStatusLanguageData");

            TagStatusLanguage = tagStatusLanguageData;
        }

        /// <summary>
        /// Declares which underlying properties each computed property depends on. Margin also
        /// depends on VerticalAlignment, because the alignment decides which side is read.
        /// </summary>
        static TagVerticalPositionAdapter() {
            var registration = Register<TagVerticalPositionAdapter>();
            registration.Call(t => t.OnPropertyChanged(()=>t.TagVerticalAlignmentType))
                        .OnChanged(t => t.TagStatusLanguage.VerticalAlignment);
            registration.Call(t => t.OnPropertyChanged(()=>t.Margin))
                        .OnChanged(t => t.TagStatusLanguage.Margin.Top)
                        .OnChanged(t => t.TagStatusLanguage.Margin.Bottom)
                        .OnChanged(t => t.TagStatusLanguage.VerticalAlignment);
        }
    }
}
