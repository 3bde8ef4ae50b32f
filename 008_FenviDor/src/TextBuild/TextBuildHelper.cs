/*
 * Turns a read-only text definition into a build-time Text record with per-language font,
 * placement and string entries. BuildText reads the language count from the build context's
 * services. For each language it appends the same font, the placement from ToTextParam and the
 * string from ToLangString, so every language slot starts identical. The finished string table
 * then goes to the text library service, and its result is stored on the Text.
 */
namespace TextBuild
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using Torvoto.Annotations;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Hmi.Configurations.Language;
    using BuildContexts;
    using DeviceHosting;
    using FontRecords;

    internal static class TextBuildHelper
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Text BuildText([NotNull] IReadonlyText text, [NotNull] BuildContext buildContext, string a = null)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            Text _str = new Text();
            StudioServiceContainer services = (StudioServiceContainer)buildContext.Services;
            // With zero languages, the loop adds nothing and an empty table still reaches GetTStr.
            int languageCount = ((IReadonlyLanguageConfigService)services.GetLanguageServiceInstance()).Languages.Count;
            TxtLibItm _lang = new TxtLibItm() { _lang = new TLangStrOffsTab() };

            for (int j = 0; j < languageCount; j++)
            {
                // With three languages, Fonts, TxtPrms and the table each end up with three equal
                // entries at matching indexes.
                _str.Fonts.Add((TFont)ReadonlyFontMapper.ToBuildFont(text.Font, buildContext));
                _str.TxtPrms.Add(ToTextParam(text));
                ((ReferenceList<TLangStr>)_lang._lang).References.Add(ToLangString(text.Text, (MirrorTextTranslator)services.GetTextLibraryData()));
            }

            // This must follow the loop, since the library service receives the completed table.
            _str._str = ((TextLibrary2)services.GetTextLibService()).GetTStr(_lang);
            return _str;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TLangStr ToLangString([CanBeNull] this string text, [NotNull] MirrorTextTranslator reCoderService)
        {
            if (reCoderService == null)
            {
                throw new ArgumentNullException("reCoderService");
            }

            // The string is kept even when null, and only text the translator reports as mirror
            // text gets flagged.
            TLangStr VBL = new TLangStr() { _str = text };
            if (reCoderService.ContainsMirrorText(text))
            {
                // Bit 0 marks mirror text, and _flag2 stores the translator's code for it, which
                // GetOrAssignCode may create on first use.
                Torvoto.BitHelper.SetBitOn(ref VBL._flag, 0);
                VBL._flag2 = reCoderService.GetOrAssignCode(text);
            }

            return VBL;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TxtPrm ToTextParam(this object a)
        {
            // The argument must implement IReadonlyTextPosition, or the cast throws
            // InvalidCastException.
            IReadonlyTextPosition position = (IReadonlyTextPosition)a;
            TxtPrm b = new TxtPrm();

            HorizontalAlignment _HorizontalAlignment = position.HorizontalAlignment;
            // Left adds no bits, Center sets 0x100 with no margin, and Right sets 0x200; other
            // values such as Stretch throw. Convert.ToUInt16 rounds the margin and throws
            // OverflowException for negative values or values above 65535, so a right margin of
            // 12.6 becomes 13.
            switch (_HorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    b._flag |= 0u;
                    b._horizMargin = Convert.ToUInt16(position.Margin.Left);
                    break;
                case HorizontalAlignment.Center:
                    b._flag |= 0x100u;
                    b._horizMargin = 0;
                    break;
                case HorizontalAlignment.Right:
                    b._flag |= 0x200u;
                    b._horizMargin = Convert.ToUInt16(position.Margin.Right);
                    break;
                default:
                    throw new InvalidEnumArgumentException("position.HorizontalAlignment", (int)_HorizontalAlignment, typeof(HorizontalAlignment));
            }

            VerticalAlignment _VerticalAlignment = position.VerticalAlignment;
            // Vertical bits use their own nibble, so Right with Bottom gives a flag of 0x2200.
            switch (_VerticalAlignment)
            {
                case VerticalAlignment.Top:
                    b._flag |= 0u;
                    b._vertMargin = Convert.ToUInt16(position.Margin.Top);
                    break;
                case VerticalAlignment.Center:
                    b._flag |= 0x1000u;
                    b._vertMargin = 0;
                    break;
                case VerticalAlignment.Bottom:
                    b._flag |= 0x2000u;
                    b._vertMargin = Convert.ToUInt16(position.Margin.Bottom);
                    break;
                default:
                    throw new InvalidEnumArgumentException("position.VerticalAlignment", (int)_VerticalAlignment, typeof(VerticalAlignment));
            }

            return b;
        }
    }
}
