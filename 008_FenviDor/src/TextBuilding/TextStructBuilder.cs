/*
 * Converts a read-only HMI text component into a build Text struct. For each configured language
 * it adds a resolved font, a text-parameter record built from alignment and margins, and a
 * language-string entry. It then hands the collected language strings to the text library service,
 * which returns the struct's string reference. The internal helpers each do one cast and one
 * member access on objects taken from the build context. The context's Services must be a
 * BuildServices.HmiServiceContainer, because every service helper casts to it.
 */
namespace TextBuilding
{
    using System;
    using System.Runtime.CompilerServices;

    internal static class TextStructBuilder
    {
        /// <summary>
        /// Throws ArgumentNullException on a null text or buildContext. The result's Fonts and
        /// TxtPrms lists each get one entry per language.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Text BuildText(
            [Torvoto.Annotations.NotNull] FenviDor.Hmi.Components.Text.IReadonlyText text,
            [Torvoto.Annotations.NotNull] BuildContexts.IBuildContext buildContext,
            string tag = default(string))
        {
            if (text == null)
                throw new ArgumentNullException("text");
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            FenviDor.Build.Common.Structs.Text result = new FenviDor.Build.Common.Structs.Text();

            // The language count comes from the Languages collection of the language config
            // service. With zero languages the loop is skipped, and GetTStr still receives a
            // library item with no references.
            int languageCount = GetLanguageCount(((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)GetLanguageService(GetServices(buildContext))).Languages);
            FenviDor.Build.Common.Structs.TxtLibItm libraryItem = new FenviDor.Build.Common.Structs.TxtLibItm()
            {
                _lang = new FenviDor.Build.Common.Structs.TLangStrOffsTab()
            };

            // Each pass uses the same inputs, so Fonts, TxtPrms and _lang.References grow in step.
            // With three languages, each list ends with three entries, and index i of each belongs
            // to pass i.
            for (int languageIndex = 0; languageIndex < languageCount; languageIndex++)
            {
                result.Fonts.Add((FenviDor.Build.Common.Structs.TFont)ResolveFont(GetFont(text), buildContext));
                // The text object itself is passed as the position, so it must also implement
                // IReadonlyTextPosition for the casts in ToTxtPrm to succeed.
                result.TxtPrms.Add((FenviDor.Build.Common.Structs.TxtPrm)CreateTxtPrm(text));
                // The service container's TextLibraryContext is cast to MirrorCharMap and used as
                // the recoder for this language string.
                libraryItem._lang.References.Add(ToLangStr((string)GetText(text), (MirrorText.MirrorCharMap)GetLanguageCode(GetServices(buildContext))));
            }

            // The string reference is resolved only after all language entries are collected, so
            // the library sees the complete set in one call.
            result._str = ((TextLibrary.ITextLibraryAccess)GetTextStore(GetServices(buildContext))).GetTStr(libraryItem);
            return result;
        }

        /// <summary>
        /// Extension on string that builds a TLangStr. The text may be null and is stored as is,
        /// but the recoder must not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.TLangStr ToLangStr(
            [Torvoto.Annotations.CanBeNull] this string text,
            [Torvoto.Annotations.NotNull] MirrorText.MirrorCharMap reCoderService)
        {
            if (reCoderService == null)
                throw new ArgumentNullException("reCoderService");

            FenviDor.Build.Common.Structs.TLangStr langStr = new FenviDor.Build.Common.Structs.TLangStr()
            {
                _str = text
            };

            // Only text the map reports as having a mirror gets bit 0 of _flag set and a mirror
            // character in _flag2. Otherwise both keep their default values.
            if (IsRecodable(reCoderService, text))
            {
                Torvoto.BitHelper.SetBitOn(ref langStr._flag, 0);
                // GetOrAssignMirror is called once per language, so repeated calls with the same
                // text reach the map each time.
                langStr._flag2 = EncodeChar(reCoderService, text);
            }

            return langStr;
        }

        /// <summary>
        /// Builds a TxtPrm from the HorizontalAlignment, VerticalAlignment and Margin of an
        /// IReadonlyTextPosition. Any other object fails the cast with InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.TxtPrm ToTxtPrm(this object position)
        {
            FenviDor.Build.Common.Structs.TxtPrm txtPrm = new FenviDor.Build.Common.Structs.TxtPrm();

            // Left leaves the flag unchanged and uses Margin.Left. Right uses Margin.Right. Center
            // forces the horizontal margin to 0, so its margins are ignored.
            switch (GetHorizontalAlignment(position))
            {
                case System.Windows.HorizontalAlignment.Left:
                    {
                        txtPrm._flag |= 0u;
                        System.Windows.Thickness leftMargin = GetMargin(position);
                        txtPrm._horizMargin = ToMarginValue(leftMargin.Left);
                        break;
                    }

                case System.Windows.HorizontalAlignment.Right:
                    {
                        txtPrm._flag |= 512u;
                        System.Windows.Thickness rightMargin = GetMargin(position);
                        txtPrm._horizMargin = ToMarginValue(rightMargin.Right);
                        break;
                    }

                case System.Windows.HorizontalAlignment.Center:
                    {
                        txtPrm._flag |= 256u;
                        txtPrm._horizMargin = 0;
                        break;
                    }

                // Stretch, or any value not listed above, throws InvalidEnumArgumentException.
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("position.HorizontalAlignment", (int)GetHorizontalAlignment(position), typeof(System.Windows.HorizontalAlignment));
            }

            // The vertical bits are ORed onto the horizontal ones. For example, Right with Bottom
            // gives 512 | 8192 = 8704, and Left with Top leaves the flag at 0.
            switch (GetVerticalAlignment(position))
            {
                case System.Windows.VerticalAlignment.Top:
                    {
                        txtPrm._flag |= 0u;
                        System.Windows.Thickness topMargin = GetMargin(position);
                        txtPrm._vertMargin = ToMarginValue(topMargin.Top);
                        break;
                    }

                case System.Windows.VerticalAlignment.Bottom:
                    {
                        txtPrm._flag |= 8192u;
                        System.Windows.Thickness bottomMargin = GetMargin(position);
                        txtPrm._vertMargin = ToMarginValue(bottomMargin.Bottom);
                        break;
                    }

                case System.Windows.VerticalAlignment.Center:
                    {
                        txtPrm._flag |= 4096u;
                        txtPrm._vertMargin = 0;
                        break;
                    }

                // Stretch, or any unlisted vertical value, throws here.
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("position.VerticalAlignment", (int)GetVerticalAlignment(position), typeof(System.Windows.VerticalAlignment));
            }

            return txtPrm;
        }

        /// <summary>
        /// Requires an IBuildContext; any other object throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object buildContext)
        {
            return ((BuildContexts.IBuildContext)buildContext).Services;
        }

        /// <summary>
        /// Requires the services object to be an HmiServiceContainer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguageService(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).LanguageService();
        }

        /// <summary>
        /// Counts the entries of the key-based language collection, keyed by int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLanguageCount(object languages)
        {
            return ((Torvoto.Collection.IKeyBasedReadonlyCollection<int, FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem>)languages).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFont(object text)
        {
            return ((FenviDor.Hmi.Components.Text.IReadonlyText)text).Font;
        }

        /// <summary>
        /// Delegates to FontMapper.BuildTFont, which receives both the font and the whole build
        /// context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveFont(object font, object buildContext)
        {
            return FontRecords.FontMapper.BuildTFont(font, buildContext);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateTxtPrm(object position)
        {
            return ToTxtPrm(position);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetText(object text)
        {
            return ((FenviDor.Hmi.Components.Text.IReadonlyText)text).Text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguageCode(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).TextLibraryContext();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTextStore(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).TextLibraryService();
        }

        /// <summary>
        /// True when the map has a mirror for the given string; this decides whether ToLangStr sets
        /// its flag bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsRecodable(object reCoderService, object text)
        {
            return ((MirrorText.MirrorCharMap)reCoderService).HasMirrorText((string)text);
        }

        /// <summary>
        /// Returns the mirror character for the string, named by the map's GetOrAssignMirror
        /// method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static char EncodeChar(object reCoderService, object text)
        {
            return ((MirrorText.MirrorCharMap)reCoderService).GetOrAssignMirror((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.HorizontalAlignment GetHorizontalAlignment(object position)
        {
            return ((FenviDor.Hmi.Components.Text.IReadonlyTextPosition)position).HorizontalAlignment;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Thickness GetMargin(object position)
        {
            return ((FenviDor.Hmi.Components.Text.IReadonlyTextPosition)position).Margin;
        }

        /// <summary>
        /// Convert.ToUInt16 rounds to the nearest integer with ties to even, so 2.5 becomes 2 and
        /// 3.5 becomes 4. Negative margins, or margins above 65535, throw OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToMarginValue(double value)
        {
            return Convert.ToUInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Counterpart of GetHorizontalAlignment, reading the position's VerticalAlignment through
        /// the same cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.VerticalAlignment GetVerticalAlignment(object position)
        {
            return ((FenviDor.Hmi.Components.Text.IReadonlyTextPosition)position).VerticalAlignment;
        }
    }
}
