/*
 * Builds the build-time Text struct from an HMI text element. BuildText reads how many languages
 * are configured and repeats the same font, position style and text entry once per language, so
 * all three lists grow in step. The collected entries are then passed to the text library
 * provider. ToTextEntry wraps one string and marks it when the CharCodeService check passes.
 * ToTextPosition packs both alignments into flag bits of q5IiSVncDm and stores their margin
 * offsets.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ChannelSourceModels;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using ServiceHosting;

namespace TextBuild
{
    internal static class TextStructBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.Text BuildText([NotNull] IReadonlyText text, [NotNull] ServiceHost buildContext)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            if (buildContext == null) throw new ArgumentNullException(nameof(buildContext));
            var result = new global::FenviDor.Build.Common.Structs.Text();
            var services = (ServiceContainer)buildContext.Services;
            // With zero languages the loop never runs: Fonts and the position list stay empty, and
            // GetTStr gets a bundle with an empty list.
            var count = ((IReadonlyLanguageConfigService)services.S5HainXnlT).Languages.Count;
            var sTextVariable = new LocalizedTitleBundle { UOkiLsxEd0 = new FontList() };
            for (var index = 0; index < count; index++)
            {
                // The factory is called on every pass, so each language gets its own FontItem
                // built from the same text.Font.
                result.Fonts.Add((FontItem)TextFontFactory.rJN0ikQDA4(text.Font, buildContext));
                // The text object itself is passed as the position, so it must also implement
                // IReadonlyTextPosition or ToTextPosition throws InvalidCastException.
                result.tcnWZMcBtn().Add(ToTextPosition(text));
                ((ObservableItemList<LocalizedTitleItem>)sTextVariable.UOkiLsxEd0).my824W2rax().Add(ToTextEntry((string)text.Text, (CharCodeService)services.XL5amNH6YJ));
            }
            // Only the provider's result for the whole bundle is kept, not the individual entries.
            result.SbSWXPBsqx = ((ITextLibraryProvider)services.Gwbae2IAfv).GetTStr(sTextVariable);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LocalizedTitleItem ToTextEntry([CanBeNull] this string text, [NotNull] CharCodeService reCoderService)
        {
            if (reCoderService == null) throw new ArgumentNullException(nameof(reCoderService));
            // The text may be null; it is stored as given and also handed to ENVCXPoZ6w.
            var sVariable = new LocalizedTitleItem
            {
                CEoi3ATBOW = text
            };
            // When the check is false, bit 0 of BPGiVDr2nZ stays off and dyuikbi85p keeps its
            // default.
            if (reCoderService.ENVCXPoZ6w(text))
            {
                Torvoto.BitHelper.SetBitOn(ref sVariable.BPGiVDr2nZ, 0);
                sVariable.dyuikbi85p = reCoderService.Bh9CmcL0pe(text);
            }
            return sVariable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CharPartStyle ToTextPosition(this object position)
        {
            var result = new CharPartStyle();
            var textPosition = (IReadonlyTextPosition)position;
            // Horizontal flags use 0x100 and 0x200, and vertical flags use 0x1000 and 0x2000, so
            // the two choices OR together without overlap. Left and Top add nothing, so Right with
            // Bottom gives 0x2200.
            switch (textPosition.HorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    result.q5IiSVncDm |= 0x0;
                    // Convert.ToUInt16 rounds the double margin to the nearest even integer, so
                    // 12.5 becomes 12. A negative margin or one above 65535 throws
                    // OverflowException.
                    result.iJHi4cechK = Convert.ToUInt16(textPosition.Margin.Left);
                    break;
                case HorizontalAlignment.Center:
                    // Centered text ignores the margin, so its offset is fixed at zero.
                    result.q5IiSVncDm |= 0x100;
                    result.iJHi4cechK = 0;
                    break;
                case HorizontalAlignment.Right:
                    result.q5IiSVncDm |= 0x200;
                    // Right alignment takes its offset from Margin.Right instead of Margin.Left.
                    result.iJHi4cechK = Convert.ToUInt16(textPosition.Margin.Right);
                    break;
                default:
                    // Stretch, or any undefined value, is rejected here.
                    throw new InvalidEnumArgumentException("position.HorizontalAlignment",
                                                           (int)textPosition.HorizontalAlignment,
                                                           typeof(HorizontalAlignment));
            }
            switch (textPosition.VerticalAlignment)
            {
                case VerticalAlignment.Top:
                    result.q5IiSVncDm |= 0x0;
                    result.Ppni5lZB5V = Convert.ToUInt16(textPosition.Margin.Top);
                    break;
                case VerticalAlignment.Center:
                    result.q5IiSVncDm |= 0x1000;
                    // As in the horizontal case, vertical centering drops the margin.
                    result.Ppni5lZB5V = 0;
                    break;
                case VerticalAlignment.Bottom:
                    result.q5IiSVncDm |= 0x2000;
                    // Bottom alignment takes its offset from Margin.Bottom, with the same rounding
                    // and overflow rules as above.
                    result.Ppni5lZB5V = Convert.ToUInt16(textPosition.Margin.Bottom);
                    break;
                default:
                    throw new InvalidEnumArgumentException("position.VerticalAlignment",
                                                           (int)textPosition.VerticalAlignment,
                                                           typeof(VerticalAlignment));
            }
            return result;
        }
    }
}
