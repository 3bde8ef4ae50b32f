/*
 * Presents a TagStatusLanguageData's vertical alignment and top/bottom margin as one alignment
 * choice and one offset. Both properties read and write the wrapped data directly and keep no
 * state of their own. The margin property uses whatever alignment is current, so alignment should
 * be set before margin.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Build.Adapter
{
    public class TagVerticalPositionBuildAdapter : ITagVerticalPositionModel
    {
        public TagVerticalAlignmentType TagVerticalAlignmentType
        {
            get
            {
                // Only Top and Bottom map directly; Center and any other alignment, such as
                // Stretch, read back as Center.
                if (TagStatusLanguage.VerticalAlignment == System.Windows.VerticalAlignment.Top)
                    return TagVerticalAlignmentType.Top;
                return TagStatusLanguage.VerticalAlignment == System.Windows.VerticalAlignment.Bottom
                    ? TagVerticalAlignmentType.Bottom
                    : TagVerticalAlignmentType.Center;
            }

            set
            {
                switch (value)
                {
                    case TagVerticalAlignmentType.Top:
                        TagStatusLanguage.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        break;
                    case TagVerticalAlignmentType.Bottom:
                        TagStatusLanguage.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                        break;
                    // Center and any unrecognised enum value both store Center.
                    default:
                        TagStatusLanguage.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        break;
                }
            }
        }

        public double Margin
        {
            get
            {
                // Only the edge on the aligned side counts, so a centered tag reports 0 even when
                // its stored edges are nonzero.
                if (TagStatusLanguage.VerticalAlignment == System.Windows.VerticalAlignment.Top)
                    return TagStatusLanguage.Margin.Top;
                if (TagStatusLanguage.VerticalAlignment == System.Windows.VerticalAlignment.Bottom)
                    return TagStatusLanguage.Margin.Bottom;
                return 0;
            }

            set
            {
                // Reads the current alignment. For example, aligned Top with Margin = 5 stores Top
                // 5 and Bottom 0. Switching alignment to Bottom afterwards makes Margin read 0,
                // because the 5 stays on Top.
                switch (TagStatusLanguage.VerticalAlignment)
                {
                    case System.Windows.VerticalAlignment.Top:
                        TagStatusLanguage.Margin.Top = value;
                        TagStatusLanguage.Margin.Bottom = 0;
                        break;
                    case System.Windows.VerticalAlignment.Bottom:
                        TagStatusLanguage.Margin.Top = 0;
                        TagStatusLanguage.Margin.Bottom = value;
                        break;
                    // A centered tag keeps no offset, so the given value is discarded and both
                    // edges are cleared.
                    default:
                        TagStatusLanguage.Margin.Top = 0;
                        TagStatusLanguage.Margin.Bottom = 0;
                        break;
                }
            }
        }

        readonly TagStatusLanguageData tagStatusLanguageData;
        public TagStatusLanguageData TagStatusLanguage => tagStatusLanguageData;

        public TagVerticalPositionBuildAdapter([NotNull]TagStatusLanguageData tagStatusLanguageData)
        {
            // Both properties dereference this object on every access, so null is rejected here.
            if (tagStatusLanguageData == null)
                throw new ArgumentNullException(nameof(tagStatusLanguageData));

            this.tagStatusLanguageData = tagStatusLanguageData;
        }
    }
}
