/*
 * Presents a NewFontData object as a font through IWritableFont and IReadonlyFont, reading and
 * writing through to it rather than holding values of its own. The static constructor ties most
 * adapter properties to paths inside NewFont, so that a change deep in the data raises a change on
 * the adapter. Only the basic font fields and horizontal scaling are writable; spacing, shadow,
 * underline and orientation accept writes without storing them. Clone copies the current values
 * into a separate FontModel, and Load pushes another font's values through the same setters.
 */
using ContinuousLinq.Reactive;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Font;
using Torvoto.Annotations;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    public class TagTextFontInfoAdapter : ReactiveObject, IWritableFont, IReadonlyFont
    {
        /// <summary>
        /// Each registration pairs an adapter property with a path on NewFont. For example, a
        /// change to NewFont.Advanced.Shadow.ShadowOffsetX raises ShadowOffsetX. IsUnderline and
        /// Orientation are not registered, since they return constants. NewFont raises its own
        /// change in its setter.
        /// </summary>
        static TagTextFontInfoAdapter()
        {
            var r = Register<TagTextFontInfoAdapter>();

            r.Call(t => t.OnPropertyChanged(() => t.FontSize))
                .OnChanged(t => t.NewFont.FontSize);
            r.Call(t => t.OnPropertyChanged(() => t.Alignment))
                .OnChanged(t => t.NewFont.Alignment);
            r.Call(t => t.OnPropertyChanged(() => t.FontColor))
                .OnChanged(t => t.NewFont.FontColor);
            r.Call(t => t.OnPropertyChanged(() => t.FontName))
                .OnChanged(t => t.NewFont.FontName);
            r.Call(t => t.OnPropertyChanged(() => t.FontType))
                .OnChanged(t => t.NewFont.FontType);
            r.Call(t => t.OnPropertyChanged(() => t.IsBold))
                .OnChanged(t => t.NewFont.IsBold);
            r.Call(t => t.OnPropertyChanged(() => t.IsItalic))
                .OnChanged(t => t.NewFont.IsItalic);
            r.Call(t => t.OnPropertyChanged(() => t.IsMonospaced))
                .OnChanged(t => t.NewFont.IsMonospaced);
            r.Call(t => t.OnPropertyChanged(() => t.HorizontalScaling))
                .OnChanged(t => t.NewFont.Advanced.HorizontalScaling);
            r.Call(t => t.OnPropertyChanged(() => t.LineSpace))
                .OnChanged(t => t.NewFont.Advanced.LineSpace);
            // The names differ here: HorizontalScalingIsEnabled follows
            // Advanced.UseHorizontalScaling, and ShadowEffectIsEnabled follows Advanced.UseShadow.
            r.Call(t => t.OnPropertyChanged(() => t.HorizontalScalingIsEnabled))
                .OnChanged(t => t.NewFont.Advanced.UseHorizontalScaling);
            r.Call(t => t.OnPropertyChanged(() => t.ShadowEffectIsEnabled))
                .OnChanged(t => t.NewFont.Advanced.UseShadow);
            r.Call(t => t.OnPropertyChanged(() => t.WordSpace))
                .OnChanged(t => t.NewFont.Advanced.WordSpace);
            r.Call(t => t.OnPropertyChanged(() => t.ShadowColor))
                .OnChanged(t => t.NewFont.Advanced.Shadow.ShadowColor);
            r.Call(t => t.OnPropertyChanged(() => t.ShadowOffsetX))
                .OnChanged(t => t.NewFont.Advanced.Shadow.ShadowOffsetX);
            r.Call(t => t.OnPropertyChanged(() => t.ShadowOffsetY))
                .OnChanged(t => t.NewFont.Advanced.Shadow.ShadowOffsetY);
        }
        /// <summary>
        /// Getters and setters dereference NewFont directly, and NewFont.Advanced where used, so
        /// both must be non-null. Only Shadow is treated as possibly null.
        /// </summary>
        public FontType FontType
        {
            get { return NewFont.FontType; }
            set { NewFont.FontType = value; }
        }

        public bool IsMonospaced
        {
            get { return NewFont.IsMonospaced; }
            set { NewFont.IsMonospaced = value; }
        }

        public string FontName
        {
            get { return NewFont.FontName; }
            set { NewFont.FontName = value; }
        }


        public double FontSize
        {
            get { return NewFont.FontSize; }
            set { NewFont.FontSize = value; }
        }

        public bool IsBold
        {
            get { return NewFont.IsBold; }
            set { NewFont.IsBold = value; }
        }

        public bool IsItalic
        {
            get { return NewFont.IsItalic; }
            set { NewFont.IsItalic = value; }
        }

        /// <summary>
        /// Underline has no backing in NewFont here. Reads give false and writes are discarded, so
        /// a copy or a loaded font never carries underline through this adapter.
        /// </summary>
        public bool IsUnderline
        {
            get { return false; }
            set { }
        }

        public string FontColor
        {
            get { return NewFont.FontColor; }
            set { NewFont.FontColor = value; }
        }

        public FontAlignment Alignment
        {
            get { return NewFont.Alignment; }
            set { NewFont.Alignment = value; }
        }

        public bool HorizontalScalingIsEnabled
        {
            get { return NewFont.Advanced.UseHorizontalScaling; }
            set { NewFont.Advanced.UseHorizontalScaling = value; }
        }

        public int HorizontalScaling
        {
            get { return NewFont.Advanced.HorizontalScaling; }
            set { NewFont.Advanced.HorizontalScaling = value; }
        }

        /// <summary>
        /// From here down to ShadowOffsetY, every setter returns without storing anything. Reads
        /// reflect NewFont, or a constant for Orientation, and Load leaves these values as NewFont
        /// already holds them.
        /// </summary>
        public int? LineSpace
        {
            get { return NewFont.Advanced.LineSpace; }
            set { return; }
        }

        public int? WordSpace
        {
            get { return NewFont.Advanced.WordSpace; }
            set { return; }
        }

        /// <summary>
        /// Always reports left-to-right, whatever was written.
        /// </summary>
        public FontOrientation Orientation
        {
            get { return FontOrientation.LeftToRight; }
            set { return; }
        }

        public bool ShadowEffectIsEnabled
        {
            get { return NewFont.Advanced.UseShadow; }
            set { return; }
        }

        public string ShadowColor
        {
            get
            {
                // When Shadow is null, the color reads as "Black" while the offsets below read as
                // null. A font with no shadow object therefore clones with color "Black" and both
                // offsets null.
                return NewFont.Advanced.Shadow == null ? "Black" : NewFont.Advanced.Shadow.ShadowColor;
            }
            set { return; }
        }

        public int? ShadowOffsetX
        {
            get { return NewFont.Advanced.Shadow?.ShadowOffsetX; }
            set { return; }
        }

        public int? ShadowOffsetY
        {
            get { return NewFont.Advanced.Shadow?.ShadowOffsetY; }
            set { return; }
        }

        /// <summary>
        /// Builds a FontModel from the adapter's current getters, so later edits to NewFont do not
        /// reach the copy. IsUnderline is always false and Orientation is always LeftToRight in the
        /// result.
        /// </summary>
        public IWritableFont Clone()
        {
            return new FontModel()
            {
                FontType = FontType,
                IsMonospaced = IsMonospaced,
                FontName = FontName,
                FontSize = FontSize,
                IsBold = IsBold,
                IsItalic = IsItalic,
                IsUnderline = IsUnderline,
                FontColor = FontColor,
                Alignment = Alignment,
                HorizontalScalingIsEnabled = HorizontalScalingIsEnabled,
                HorizontalScaling = HorizontalScaling,
                LineSpace = LineSpace,
                WordSpace = WordSpace,
                Orientation = Orientation,
                ShadowEffectIsEnabled = ShadowEffectIsEnabled,
                ShadowColor = ShadowColor,
                ShadowOffsetX = ShadowOffsetX,
                ShadowOffsetY = ShadowOffsetY
            };
        }


        /// <summary>
        /// Assigns through this adapter's setters in the order shown. Only FontType, IsMonospaced,
        /// FontName, FontSize, IsBold, IsItalic, FontColor, Alignment, HorizontalScalingIsEnabled
        /// and HorizontalScaling reach NewFont. The other assignments are dropped by their setters.
        /// </summary>
        public void Load(IReadonlyFont font)
        {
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
            LineSpace = font.LineSpace;
            WordSpace = font.WordSpace;
            Orientation = font.Orientation;
            ShadowEffectIsEnabled = font.ShadowEffectIsEnabled;
            ShadowColor = font.ShadowColor;
            ShadowOffsetX = font.ShadowOffsetX;
            ShadowOffsetY = font.ShadowOffsetY;
        }

        /// <summary>
        /// Returns the same FontModel as the public Clone. This compiles only because IWritableFont
        /// converts implicitly to IReadonlyFont.
        /// </summary>
        IReadonlyFont IReadonlyFont.Clone()
        {
            return Clone();
        }

        private NewFontData _newFont;

        public NewFontData NewFont
        {
            get { return _newFont; }
            set
            {
                // The comparison is by reference, so assigning the same instance raises nothing. A
                // different instance raises only NewFont's change; the static registrations are
                // what report the dependent properties.
                if (value == _newFont) return;
                _newFont = value;
                OnPropertyChanged(() => NewFont);
            }
        }

        /// <summary>
        /// A null argument is rejected here, so the getters can rely on NewFont being set from
        /// construction on. Assigning through the property raises one NewFont change, because the
        /// field starts out null.
        /// </summary>
        public TagTextFontInfoAdapter([NotNull]NewFontData newFontData)
        {
            if (newFontData == null) throw new ArgumentNullException("newFontData");
            NewFont = newFontData;
        }
    }
}
