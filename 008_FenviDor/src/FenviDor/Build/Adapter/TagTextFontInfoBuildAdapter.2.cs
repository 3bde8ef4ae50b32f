/*
 * Presents one NewFontData instance through the IWritableFont and IReadonlyFont font interfaces,
 * so build code can treat it like any other font. Most properties forward reads and writes to
 * NewFontData or to its Advanced section. IsUnderline and Orientation return fixed values, and
 * several properties ignore any value written to them. Clone copies the current values into a new
 * FontModel. Load copies another font in through this class's own setters, so only the forwarding
 * properties change the wrapped data. The wrapped object is fixed by the constructor, and NewFont
 * hands out that same object, so changes made through the adapter show up to every holder of it.
 */
using System;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Font;

namespace FenviDor.Build.Adapter
{
    public class TagTextFontInfoBuildAdapter : IWritableFont, IReadonlyFont
    {
        /// <summary>
        /// The single backing object for every forwarding property. It is never replaced after
        /// construction, and the adapter keeps no values of its own.
        /// </summary>
        private readonly NewFontData newFontData;

        /// <summary>
        /// Reads and writes go straight to NewFont, so a set followed by a get returns the stored
        /// value.
        /// </summary>
        public FontType FontType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.FontType;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.FontType = value;
            }
        }

        public bool IsMonospaced
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.IsMonospaced;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.IsMonospaced = value;
            }
        }

        public string FontName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.FontName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.FontName = value;
            }
        }

        public double FontSize
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.FontSize;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.FontSize = value;
            }
        }

        public bool IsBold
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.IsBold;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.IsBold = value;
            }
        }

        public bool IsItalic
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.IsItalic;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.IsItalic = value;
            }
        }

        /// <summary>
        /// Always reads as false, and assigned values are discarded. After Load from an underlined
        /// font this still returns false, and Clone produces a model with IsUnderline false.
        /// </summary>
        public bool IsUnderline
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return false;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string FontColor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.FontColor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.FontColor = value;
            }
        }

        public FontAlignment Alignment
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.Alignment;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.Alignment = value;
            }
        }

        /// <summary>
        /// Stored in the Advanced section rather than on NewFont itself. This property and the
        /// others below read NewFont.Advanced without a null check, so they expect Advanced to be
        /// present.
        /// </summary>
        public bool HorizontalScalingIsEnabled
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.Advanced.UseHorizontalScaling;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.Advanced.UseHorizontalScaling = value;
            }
        }

        /// <summary>
        /// The value passes through unchanged in both directions. This class applies no range check
        /// and does not consult HorizontalScalingIsEnabled.
        /// </summary>
        public int HorizontalScaling
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.Advanced.HorizontalScaling;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                NewFont.Advanced.HorizontalScaling = value;
            }
        }

        /// <summary>
        /// Reads from Advanced, but the setter discards its value, so writes here, including those
        /// from Load, leave the wrapped data as it was. For example, loading a font whose LineSpace
        /// is 5 leaves this returning whatever Advanced.LineSpace already held.
        /// </summary>
        public int? LineSpace
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.Advanced.LineSpace;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Like LineSpace, readable from Advanced, while assignments are dropped.
        /// </summary>
        public int? WordSpace
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.Advanced.WordSpace;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Always reports Horizontal whatever the wrapped data holds, and assigned values are
        /// dropped, so Clone always yields a horizontal model.
        /// </summary>
        public FenviDor.GraphicsDesigner.Presentation.Shapes.FontOrientation Orientation
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return FenviDor.GraphicsDesigner.Presentation.Shapes.FontOrientation.Horizontal;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// The flag comes from Advanced.UseShadow, while the setter ignores its value, so Load
        /// cannot switch the shadow on or off.
        /// </summary>
        public bool ShadowEffectIsEnabled
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.Advanced.UseShadow;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string ShadowColor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Advanced.Shadow can be null even when UseShadow is read, so the color falls back
                // to "Black" when no shadow settings exist. With Shadow null, ShadowColor is
                // "Black". With a Shadow whose color is "Red", it is "Red".
                if (NewFont.Advanced.Shadow != null)
                {
                    return NewFont.Advanced.Shadow.ShadowColor;
                }
                return "Black";
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// The null-conditional access returns null when Advanced.Shadow is missing, so callers get
        /// an empty int? rather than an exception. The setter discards its value.
        /// </summary>
        public int? ShadowOffsetX
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return NewFont.Advanced.Shadow?.ShadowOffsetX;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public int? ShadowOffsetY
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Same null handling as ShadowOffsetX. A missing Shadow gives null, and writes are
                // ignored.
                return NewFont.Advanced.Shadow?.ShadowOffsetY;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IWritableFont Clone()
        {
            // Builds a new FontModel from the current property values, so the result is a separate
            // object from newFontData. Each value is read through this class's getters, so fixed
            // or fallback values are copied as they are: IsUnderline false, Orientation
            // Horizontal, and ShadowColor "Black" when there is no Shadow.
            FontModel fontModel = new FontModel();
            fontModel.FontType = FontType;
            fontModel.IsMonospaced = IsMonospaced;
            fontModel.FontName = FontName;
            fontModel.FontSize = FontSize;
            fontModel.IsBold = IsBold;
            fontModel.IsItalic = IsItalic;
            fontModel.IsUnderline = IsUnderline;
            fontModel.FontColor = FontColor;
            fontModel.Alignment = Alignment;
            fontModel.HorizontalScalingIsEnabled = HorizontalScalingIsEnabled;
            fontModel.HorizontalScaling = HorizontalScaling;
            // LineSpace, WordSpace and the shadow values are copied even though this adapter
            // ignores writes to them, so the clone keeps what NewFont currently holds.
            fontModel.LineSpace = LineSpace;
            fontModel.WordSpace = WordSpace;
            fontModel.Orientation = Orientation;
            fontModel.ShadowEffectIsEnabled = ShadowEffectIsEnabled;
            fontModel.ShadowColor = ShadowColor;
            fontModel.ShadowOffsetX = ShadowOffsetX;
            fontModel.ShadowOffsetY = ShadowOffsetY;
            return fontModel;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Load(IReadonlyFont font)
        {
            // Each line assigns through this adapter's setters rather than the NewFont fields, so
            // the forwarding rules apply. FontType through HorizontalScaling, minus IsUnderline,
            // reach the wrapped data. The remaining assignments are accepted but change nothing,
            // and the statement order has no effect on the result.
            FontType = font.FontType;
            IsMonospaced = font.IsMonospaced;
            FontName = font.FontName;
            FontSize = font.FontSize;
            IsBold = font.IsBold;
            IsItalic = font.IsItalic;
            IsUnderline = font.IsUnderline;
            FontColor = font.FontColor;
            Alignment = font.Alignment;
            HorizontalScalingIsEnabled = font.HorizontalScalingIsEnabled;
            HorizontalScaling = font.HorizontalScaling;
            // These setters are no-ops, so the source's LineSpace, WordSpace, Orientation and
            // shadow values are not taken over.
            LineSpace = font.LineSpace;
            WordSpace = font.WordSpace;
            Orientation = font.Orientation;
            ShadowEffectIsEnabled = font.ShadowEffectIsEnabled;
            ShadowColor = font.ShadowColor;
            ShadowOffsetX = font.ShadowOffsetX;
            ShadowOffsetY = font.ShadowOffsetY;
        }

        /// <summary>
        /// The IReadonlyFont version of Clone shares the public Clone, so both interfaces produce
        /// the same FontModel snapshot, returned here under the read-only interface type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        IReadonlyFont IReadonlyFont.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Returns the same instance given to the constructor, not a copy. Changes made through it
        /// are seen by this adapter's properties, and the reverse also holds.
        /// </summary>
        public NewFontData NewFont
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return newFontData;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TagTextFontInfoBuildAdapter([Torvoto.Annotations.NotNullAttribute] NewFontData newFontData)
        {
            // Checking here lets every property use NewFont without its own null test. A null
            // argument throws ArgumentNullException naming the parameter, and no adapter is
            // created.
            if (newFontData == null)
            {
                throw new ArgumentNullException("newFontData");
            }
            this.newFontData = newFontData;
        }
    }
}
