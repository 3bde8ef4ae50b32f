/*
 * Holds an immutable set of font attributes for one glyph, fixed by the constructor, which rejects
 * a name flagged by IsEmptyName and range-checks the horizontal scaling only when the glyph is
 * vertical. ToTypeface and ToNativeFont turn those attributes into a WPF Typeface and a TFont.
 * Equals, GetHashCode and the ==/!= operators treat two descriptors as one value when every
 * attribute matches, with horizontal scaling counted only for vertical glyphs. The static helpers
 * at the end take object arguments and cast them, and Equals reads the other descriptor's fields
 * through them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Win32;


namespace GlyphTypefaces
{
    /// <summary>
    /// Describes the font attributes of a character glyph.
    /// </summary>
    class FontDescriptor : IEquatable<FontDescriptor>
    {
        /// <summary>
        /// Optional bitmap; it takes part in equality and hashing, so two descriptors that differ
        /// only in their image are not equal.
        /// </summary>
        private readonly BitmapSource image;

        private readonly bool isItalic;

        private readonly bool isBold;

        private readonly bool isUnderlined;

        private readonly char character;

        private readonly ushort size;

        private readonly string fontName;

        private readonly bool isVertical;

        /// <summary>
        /// Only meaningful for vertical glyphs. The constructor checks it only in that case, and
        /// equality and hashing ignore it otherwise.
        /// </summary>
        private readonly int horizontalScaling;


        /// <summary>
        /// Initializes a new instance of the <see cref="FontDescriptor"/> class.
        /// </summary>
        /// <param name="character">The character that is represented by the glyph.</param>
        /// <param name="fontName">The name of the glyph's font.</param>
        /// <param name="size">The font size.</param>
        /// <param name="isItalic">True if this character is italic.</param>
        /// <param name="isBold">True if this character is boldface.</param>
        /// <param name="isUnderlined">True if this character is underlined.</param>
        /// <param name="isVertical">True if this character is laid out vertically.</param>
        /// <param name="horizontalScaling">Horizontal scaling of the character; checked to lie between 25 and 200 for vertical glyphs.</param>
        /// <param name="image">A bitmap representing this character.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FontDescriptor(char character, [NotNull] string fontName, ushort size, bool isItalic, bool isBold,
            bool isUnderlined, bool isVertical, int horizontalScaling, [CanBeNull] BitmapSource image)
        {
            if (IsEmptyName(fontName))
                throw new ArgumentException("fontName");
            // A horizontal glyph accepts any int here, including negative values, and ToNativeFont
            // later converts that value to ushort.
            if (isVertical)
                ValidateRange(horizontalScaling, 25, 200, "horizontalScaling");
            this.character = character;
            this.fontName = fontName;
            this.size = size;
            this.isItalic = isItalic;
            this.isBold = isBold;
            this.isUnderlined = isUnderlined;
            this.isVertical = isVertical;
            this.horizontalScaling = horizontalScaling;
            this.image = image;
        }


        /// <summary>
        /// Gets the glyph's image, or null if not set.
        /// </summary>
        [CanBeNull]
        public BitmapSource Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return image; }
        }


        /// <summary>
        /// Gets a value indicating whether the glyph is rendered in italic.
        /// </summary>
        public bool IsItalic
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isItalic; }
        }


        /// <summary>
        /// Gets a value indicating whether the glyph is rendered in bold.
        /// </summary>
        public bool IsBold
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isBold; }
        }


        /// <summary>
        /// Gets a value indicating whether the glyph is rendered underlined.
        /// </summary>
        public bool IsUnderlined
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isUnderlined; }
        }


        /// <summary>
        /// Gets the character represented by the glyph.
        /// </summary>
        public char Character
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return character; }
        }


        /// <summary>
        /// Gets the font size of the glyph.
        /// </summary>
        public ushort Size
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return size; }
        }


        /// <summary>
        /// Gets the name of the font used to produce this glyph.
        /// </summary>
        public string FontName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fontName; }
        }


        /// <summary>
        /// Gets a value indicating whether the glyph is laid out vertically.
        /// </summary>
        public bool IsVertical
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isVertical; }
        }


        /// <summary>
        /// Gets the horizontal scaling of the glyph.
        /// </summary>
        public int HorizontalScaling
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return horizontalScaling; }
        }


        /// <summary>
        /// Only the font name, italic and bold carry over, and stretch is always normal. Size,
        /// underline, vertical layout, scaling and image are not part of the returned Typeface.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Typeface ToTypeface()
        {
            return new Typeface(new FontFamily(FontName),
                IsItalic ? GetItalicStyle() : GetNormalStyle(),
                IsBold ? GetBoldWeight() : GetNormalWeight(),
                GetNormalStretch());
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public TFont ToNativeFont()
        {
            // The flags are ORed onto whatever value a new TFont holds. Bit 0 is italic, bit 1
            // bold, bit 2 underline and bit 12 vertical. For example, an italic, underlined,
            // vertical glyph adds 1 | 4 | 4096 = 4101.
            var font = new TFont();
            font._size = Size;
            // Convert.ToUInt16 throws OverflowException for a value outside 0..65535, such as a
            // negative scaling on a horizontal glyph.
            font._sclVal = ToScaleUnit(HorizontalScaling);
            font._flag |= (uint)(IsItalic ? 1 : 0);
            font._flag |= (uint)((IsBold ? 1 : 0) << 1);
            font._flag |= (uint)((IsUnderlined ? 1 : 0) << 2);
            font._flag |= (uint)((IsVertical ? 1 : 0) << 12);
            return font;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object a)
        {
            if (a == null)
                return false;

            // The type test makes any non-FontDescriptor argument return false before the typed
            // Equals is reached.
            return a is FontDescriptor && Equals((FontDescriptor) a);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(FontDescriptor a)
        {
            // ReferenceEquals keeps the overloaded == out of this path, because that operator
            // calls back into Equals.
            if (ReferenceEquals(a, null))
                return false;
            // Each check returns false at the first mismatch. The image comparison runs last,
            // after all the plain fields have matched.
            if (!IsItalic.Equals(ReadItalic(a)))
                return false;
            if (!IsBold.Equals(ReadBold(a)))
                return false;
            if (!IsUnderlined.Equals(ReadUnderlined(a)))
                return false;
            if (Character != ReadCharacter(a))
                return false;
            if (Size != ReadSize(a))
                return false;
            // string.Equals on two strings compares ordinally and case-sensitively, so "Arial" and
            // "arial" make the descriptors unequal.
            if (!AreStringsEqual(FontName, ReadFontName(a)))
                return false;
            if (!HasSameOrientation(a))
                return false;

            // object.Equals treats two null images as equal and a null against a non-null image as
            // unequal.
            return AreObjectsEqual(Image, ReadImage(a));
        }


        /// <summary>
        /// The scaling check applies only when both glyphs are vertical. For example, two
        /// horizontal glyphs with scaling 50 and 100 match, while two vertical glyphs with those
        /// values do not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasSameOrientation(FontDescriptor a)
        {
            if (IsVertical != ReadVertical(a))
            {
                return false;
            }

            if (!IsVertical)
            {
                return true;
            }

            return HorizontalScaling == ReadHorizontalScaling(a);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Mixes the same fields that Equals compares, in the same manner, so equal descriptors
            // get equal hashes. Each step multiplies the running hash by 397 and then XORs in the
            // next field.
            int hash = IsItalic.GetHashCode();
            hash = hash * 397 ^ IsBold.GetHashCode();
            hash = hash * 397 ^ IsUnderlined.GetHashCode();
            hash = hash * 397 ^ Character.GetHashCode();
            hash = hash * 397 ^ Size.GetHashCode();
            // FontName.GetHashCode needs a non-null name, which depends on the constructor's
            // IsEmptyName check.
            hash = hash * 397 ^ FontName.GetHashCode();
            hash = hash * 397 ^ IsVertical.GetHashCode();
            // A null image contributes 0, which matches the null-equals-null rule in Equals.
            hash = hash * 397 ^ (Image?.GetHashCode() ?? 0);
            // Scaling is folded in only for vertical glyphs. This mirrors HasSameOrientation, so
            // two horizontal descriptors that differ only in scaling, and therefore compare equal,
            // still hash alike.
            if (IsVertical)
                hash = hash * 397 ^ HorizontalScaling;

            return hash;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==([NotNull] FontDescriptor left, object right)
        {
            // The cast to object makes this a reference null test, which avoids re-entering this
            // operator. A null left operand throws instead of comparing.
            if ((object) left == null)
                throw new ArgumentNullException("left");

            // A null right operand yields false through Equals. A right operand of another type
            // fails the cast inside AreEqual with InvalidCastException rather than returning
            // false.
            return AreEqual(left, right);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=([NotNull] FontDescriptor left, object right)
        {
            if ((object) left == null)
                throw new ArgumentNullException("left");

            return !AreEqual(left, right);
        }


        #region Helpers


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEmptyName(object a)
        {
            return ((string) a).IsNullOrEmpty();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ValidateRange(int value, int min, int max, object name)
        {
            ArgumentCheck.IsNotOutOfRange(value, min, max, (string) name);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FontStyle GetNormalStyle()
        {
            return FontStyles.Normal;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FontStyle GetItalicStyle()
        {
            return FontStyles.Italic;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FontWeight GetNormalWeight()
        {
            return FontWeights.Normal;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FontWeight GetBoldWeight()
        {
            return FontWeights.Bold;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FontStretch GetNormalStretch()
        {
            return FontStretches.Normal;
        }


        /// <summary>
        /// The conversion is checked, so it throws instead of wrapping when the value does not fit
        /// in a ushort.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToScaleUnit(int a)
        {
            return Convert.ToUInt16(a);
        }


        /// <summary>
        /// These readers cast their argument to FontDescriptor. Equals only passes a descriptor it
        /// has already checked for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadItalic(object a)
        {
            return ((FontDescriptor) a).IsItalic;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadBold(object a)
        {
            return ((FontDescriptor) a).IsBold;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadUnderlined(object a)
        {
            return ((FontDescriptor) a).IsUnderlined;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static char ReadCharacter(object a)
        {
            return ((FontDescriptor) a).Character;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ReadSize(object a)
        {
            return ((FontDescriptor) a).Size;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadFontName(object a)
        {
            return ((FontDescriptor) a).FontName;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object a, object b)
        {
            // Both arguments are cast to string, so a non-string argument throws
            // InvalidCastException.
            return string.Equals((string) a, (string) b);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadImage(object a)
        {
            return ((FontDescriptor) a).Image;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreObjectsEqual(object a, object b)
        {
            return object.Equals(a, b);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadVertical(object a)
        {
            return ((FontDescriptor) a).IsVertical;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadHorizontalScaling(object a)
        {
            return ((FontDescriptor) a).HorizontalScaling;
        }


        /// <summary>
        /// Casting b to FontDescriptor gives null for a null b, which Equals maps to false. The ==
        /// and != operators rely on this.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreEqual(object a, object b)
        {
            return ((FontDescriptor) a).Equals((FontDescriptor) b);
        }


        #endregion
    }
}
