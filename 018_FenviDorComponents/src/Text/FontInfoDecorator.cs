/*
 * Wraps another editable font and passes every font property, Load and Clone straight through to
 * it, so a subclass can add behaviour around a font without copying its state. The wrapped object
 * is held in Font, which only subclasses can assign, and it stays null until they do; every
 * forwarding member dereferences Font, so a subclass must set it before any of them is used. The
 * static registration links each forwarded property to the matching property path on Font, so a
 * change made on the inner font is announced under the same name on the decorator.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using ContinuousLinq;
using ContinuousLinq.Reactive;

namespace FenviDor.Components.Text
{
    public abstract class FontInfoDecorator : ReactiveObject, IEditableFontInfo
    {

        /// <summary>
        /// The one piece of state the decorator owns; every other member reads or writes through
        /// this reference.
        /// </summary>
        [NotNull]
        public IEditableFontInfo Font
        {
            get
            {
                return _font;
            }
            // Rejects null so the forwarding members never meet a missing font after the first
            // assignment, and skips reassigning the same instance so no needless Font change event
            // is raised.
            protected set
            {
                if (value == null)
                    throw new InvalidOperationException("The font can not be null.");

                if (value == _font)
                    return;

                _font = value;

                OnPropertyChanged(() => Font);
            }
        }

        /// <summary>
        /// Each pair tells the reactive base to raise the decorator's own change event, for example
        /// FontSize, when the value at the path Font.FontSize changes. A new forwarded property
        /// needs its own pair here, or bindings to the decorator will not see changes made on the
        /// inner font.
        /// </summary>
        static FontInfoDecorator()
        {
            Register<FontInfoDecorator>()
                .Call(t => t.OnPropertyChanged(() => t.FontType)).OnChanged(t => t.Font.FontType)
                .Call(t => t.OnPropertyChanged(() => t.IsMonospaced)).OnChanged(t => t.Font.IsMonospaced)
                .Call(t => t.OnPropertyChanged(() => t.FontName)).OnChanged(t => t.Font.FontName)
                .Call(t => t.OnPropertyChanged(() => t.FontSize)).OnChanged(t => t.Font.FontSize)
                .Call(t => t.OnPropertyChanged(() => t.IsBold)).OnChanged(t => t.Font.IsBold)
                .Call(t => t.OnPropertyChanged(() => t.IsItalic)).OnChanged(t => t.Font.IsItalic)
                .Call(t => t.OnPropertyChanged(() => t.IsUnderline)).OnChanged(t => t.Font.IsUnderline)
                .Call(t => t.OnPropertyChanged(() => t.FontColor)).OnChanged(t => t.Font.FontColor)
                .Call(t => t.OnPropertyChanged(() => t.Alignment)).OnChanged(t => t.Font.Alignment)
                .Call(t => t.OnPropertyChanged(() => t.HorizontalScalingIsEnabled)).OnChanged(t => t.Font.HorizontalScalingIsEnabled)
                .Call(t => t.OnPropertyChanged(() => t.HorizontalScaling)).OnChanged(t => t.Font.HorizontalScaling)
                .Call(t => t.OnPropertyChanged(() => t.LineSpace)).OnChanged(t => t.Font.LineSpace)
                .Call(t => t.OnPropertyChanged(() => t.WordSpace)).OnChanged(t => t.Font.WordSpace)
                .Call(t => t.OnPropertyChanged(() => t.Orientation)).OnChanged(t => t.Font.Orientation)
                .Call(t => t.OnPropertyChanged(() => t.ShadowEffectIsEnabled)).OnChanged(t => t.Font.ShadowEffectIsEnabled)
                .Call(t => t.OnPropertyChanged(() => t.ShadowColor)).OnChanged(t => t.Font.ShadowColor)
                .Call(t => t.OnPropertyChanged(() => t.ShadowOffsetX)).OnChanged(t => t.Font.ShadowOffsetX)
                .Call(t => t.OnPropertyChanged(() => t.ShadowOffsetY)).OnChanged(t => t.Font.ShadowOffsetY);
        }

        /// <summary>
        /// Protected and empty, so Font is still null after construction; the subclass constructor
        /// is where it has to be assigned.
        /// </summary>
        protected FontInfoDecorator()
        {
        }


        #region Implementation of IWritableFont

        /// <summary>
        /// Neither the getter nor the setter stores anything here; the value lives only in Font,
        /// and the change event comes through the registration rather than from this setter.
        /// </summary>
        public FontType FontType
        {
            get
            {
                return Font.FontType;
            }
            set
            {
                Font.FontType = value;
            }
        }


        public bool IsMonospaced
        {
            get
            {
                return Font.IsMonospaced;
            }
            set
            {
                Font.IsMonospaced = value;
            }
        }


        public string FontName
        {
            get
            {
                return Font.FontName;
            }
            set
            {
                Font.FontName = value;
            }
        }


        public double FontSize
        {
            get
            {
                return Font.FontSize;
            }
            set
            {
                Font.FontSize = value;
            }
        }


        public bool IsBold
        {
            get
            {
                return Font.IsBold;
            }
            set
            {
                Font.IsBold = value;
            }
        }


        public bool IsItalic
        {
            get
            {
                return Font.IsItalic;
            }
            set
            {
                Font.IsItalic = value;
            }
        }


        public bool IsUnderline
        {
            get
            {
                return Font.IsUnderline;
            }
            set
            {
                Font.IsUnderline = value;
            }
        }


        public string FontColor
        {
            get
            {
                return Font.FontColor;
            }
            set
            {
                Font.FontColor = value;
            }
        }


        public FontAlignment Alignment
        {
            get
            {
                return Font.Alignment;
            }
            set
            {
                Font.Alignment = value;
            }
        }


        public bool HorizontalScalingIsEnabled
        {
            get
            {
                return Font.HorizontalScalingIsEnabled;
            }
            set
            {
                Font.HorizontalScalingIsEnabled = value;
            }
        }


        public int HorizontalScaling
        {
            get
            {
                return Font.HorizontalScaling;
            }
            set
            {
                Font.HorizontalScaling = value;
            }
        }


        /// <summary>
        /// Nullable as on the inner font; null is passed through both ways unchanged.
        /// </summary>
        public int? LineSpace
        {
            get
            {
                return Font.LineSpace;
            }
            set
            {
                Font.LineSpace = value;
            }
        }


        public int? WordSpace
        {
            get
            {
                return Font.WordSpace;
            }
            set
            {
                Font.WordSpace = value;
            }
        }


        public FontOrientation Orientation
        {
            get
            {
                return Font.Orientation;
            }
            set
            {
                Font.Orientation = value;
            }
        }


        public bool ShadowEffectIsEnabled
        {
            get
            {
                return Font.ShadowEffectIsEnabled;
            }
            set
            {
                Font.ShadowEffectIsEnabled = value;
            }
        }


        public string ShadowColor
        {
            get
            {
                return Font.ShadowColor;
            }
            set
            {
                Font.ShadowColor = value;
            }
        }


        public int? ShadowOffsetX
        {
            get
            {
                return Font.ShadowOffsetX;
            }
            set
            {
                Font.ShadowOffsetX = value;
            }
        }


        public int? ShadowOffsetY
        {
            get
            {
                return Font.ShadowOffsetY;
            }
            set
            {
                Font.ShadowOffsetY = value;
            }
        }

        /// <summary>
        /// The IReadonlyFont, IWritableFont and IFontInfo versions of Clone all route to the public
        /// Clone, so every interface returns the same kind of copy.
        /// </summary>
        IReadonlyFont IReadonlyFont.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Copies values into the wrapped font; the decorator sees them through the registered
        /// change paths.
        /// </summary>
        public void Load(IReadonlyFont font)
        {
            Font.Load(font);
        }

        IWritableFont IWritableFont.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Returns the inner font's clone, not a new decorator, so the copy has none of the
        /// subclass's added behaviour.
        /// </summary>
        public IEditableFontInfo Clone()
        {
            return Font.Clone();
        }
        #endregion

        IFontInfo IFontInfo.Clone()
        {
            return Clone();
        }
        /// <summary>
        /// Written only through the Font setter, which keeps it non-null once assigned.
        /// </summary>
        private IEditableFontInfo _font;
    }
}
