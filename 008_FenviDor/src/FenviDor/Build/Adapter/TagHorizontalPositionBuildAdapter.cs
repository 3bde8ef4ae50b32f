/*
 * Presents the WPF HorizontalAlignment and Margin of a TagStatusLanguageData as an alignment type
 * plus one margin value. Both properties read and write the wrapped data directly and keep nothing
 * of their own. Margin picks its side from the alignment currently stored, so set
 * TagHorizontalAlignmentType before Margin, or the value lands on the old side or is dropped.
 */
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using System.Windows;
using Torvoto.Annotations;
using System;
using FenviDor.Hmi.Services;
using System.Windows.Threading;
using Caliburn.Micro;
using FenviDor.Hmi.Models.Address;
using System.Runtime.CompilerServices;
namespace FenviDor.Build.Adapter
{
    using FenviDor.Build.Common;

    public class TagHorizontalPositionBuildAdapter : ITagHorizontalPositionModel
    {
        /// <summary>
        /// Only Right and Left map across one to one; every other stored alignment, such as Center
        /// or Stretch, reads as Center.
        /// </summary>
        public TagHorizontalAlignmentType TagHorizontalAlignmentType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var a = this.TagStatusLanguage.HorizontalAlignment;
                if (a == HorizontalAlignment.Right)
                {
                    return TagHorizontalAlignmentType.Right;
                }
                if (a == HorizontalAlignment.Left)
                {
                    return TagHorizontalAlignmentType.Left;
                }
                return TagHorizontalAlignmentType.Center;
            }

            // Any value other than Right or Left writes Center, so reading a Stretch alignment and
            // writing it back changes the data to Center.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value == TagHorizontalAlignmentType.Right)
                {
                    this.TagStatusLanguage.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else if (value == TagHorizontalAlignmentType.Left)
                {
                    this.TagStatusLanguage.HorizontalAlignment = HorizontalAlignment.Left;
                }
                else
                {
                    this.TagStatusLanguage.HorizontalAlignment = HorizontalAlignment.Center;
                }
            }
        }

        /// <summary>
        /// The margin on the side the tag is aligned to. For example, alignment Right with
        /// Margin.Left 5 and Margin.Right 12 reads as 12; a centred tag always reads 0.
        /// </summary>
        public double Margin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get
            {
                var a = this.TagStatusLanguage.HorizontalAlignment;
                if (a == HorizontalAlignment.Right)
                {
                    return this.TagStatusLanguage.Margin.Right;
                }
                if (a == HorizontalAlignment.Left)
                {
                    return this.TagStatusLanguage.Margin.Left;
                }
                return 0;
            }

            // Writes the value to the aligned side and zeroes the other side, so only one side
            // ever holds a margin. With alignment Left, setting 8 gives Left 8 and Right 0; a
            // centred tag ignores the value and gets 0 on both sides.
            [MethodImpl(MethodImplOptions.NoInlining)]

            set
            {
                var a = this.TagStatusLanguage.HorizontalAlignment;
                if (a == HorizontalAlignment.Right)
                {
                    this.TagStatusLanguage.Margin.Left = 0;
                    this.TagStatusLanguage.Margin.Right = value;
                    return;
                }
                if (a == HorizontalAlignment.Left)
                {
                    this.TagStatusLanguage.Margin.Left = value;
                    this.TagStatusLanguage.Margin.Right = 0;
                    return;
                }

                this.TagStatusLanguage.Margin.Left = 0;
                this.TagStatusLanguage.Margin.Right = 0;
            }
        }

        /// <summary>
        /// Set once in the constructor; this adapter and any sibling adapters built over the same
        /// object all edit this one instance.
        /// </summary>
        private readonly TagStatusLanguageData tagStatusLanguage;
        public TagStatusLanguageData TagStatusLanguage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.tagStatusLanguage;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        public TagHorizontalPositionBuildAdapter([NotNull] TagStatusLanguageData tagStatusLanguageData)
        {
            // A null argument throws here, so the properties never have to check for null.
            if (tagStatusLanguageData == null)
            {
                throw new ArgumentNullException("tagStatusLanguageData");
            }
            this.tagStatusLanguage = tagStatusLanguageData;
        }

    }
}
