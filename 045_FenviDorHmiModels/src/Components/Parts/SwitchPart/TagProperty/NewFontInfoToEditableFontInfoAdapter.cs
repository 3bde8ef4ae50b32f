/*
 * Adapts an INewFontInfo to the IEditableFontInfo editing interface by forwarding each font
 * property to the wrapped object, reaching through its Advanced settings and their Shadow for
 * spacing, scaling and shadow values. The static constructor registers ContinuousLinq
 * dependencies, so a change to a property of the wrapped font raises PropertyChanged for the
 * matching adapter property and keeps bindings on the adapter current. Clone copies the current
 * values into a new FontModel. Load sends a read-only font's values through the same setters, so
 * they land on the wrapped font. Replacing NewFont raises its own change notification unless the
 * shared isStartBuild flag is set.
 */
using System;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    public class NewFontInfoToEditableFontInfoAdapter : ReactiveObject,IEditableFontInfo
    {
        /// <summary>
        /// Backing field for NewFont. Every forwarding property reads it through NewFont, so it
        /// must be set before any of them is used, and the constructor makes sure of that.
        /// </summary>
        private INewFontInfo _newFont;
        public FontType FontType
        {
            get { return NewFont.FontType; }
            set { NewFont.FontType = value; }
        }

        public bool IsMonospaced
        {
            get { return NewFont.IsMonospaced; }
            set{NewFont.IsMonospaced = value;}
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
        /// Underline is not carried through: the getter always returns false and the setter
        /// discards the value, so Load and Clone drop any underline setting.
        /// </summary>
        public bool IsUnderline
        {
            get { return false; }
            set {  }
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
        /// A null value is stored as 0, so setting null and reading back gives 0. The write is
        /// skipped entirely when Advanced is null.
        /// </summary>
        public int? LineSpace
        {
            get { return NewFont.Advanced.LineSpace; }
            set { if (NewFont.Advanced != null ) NewFont.Advanced.LineSpace = value ?? 0; }
        }

        /// <summary>
        /// Same rule as LineSpace: null becomes 0, and nothing is written when Advanced is null.
        /// </summary>
        public int? WordSpace
        {
            get { return NewFont.Advanced.WordSpace; }
            set { if (NewFont.Advanced != null) NewFont.Advanced.WordSpace = value ?? 0; }
        }

        /// <summary>
        /// Orientation is fixed: it always reads as LeftToRight, and written values are dropped.
        /// </summary>
        public FontOrientation Orientation
        {
            get { return FontOrientation.LeftToRight; }
            set {}
        }

        public bool ShadowEffectIsEnabled
        {
            get { return NewFont.Advanced.UseShadow; }
            set { if (NewFont.Advanced != null) NewFont.Advanced.UseShadow = value; }
        }

        /// <summary>
        /// With no Shadow object the getter falls back to "Black" and the setter does nothing, so a
        /// color is stored only once the wrapped font has shadow settings.
        /// </summary>
        public string ShadowColor
        {
            get { return NewFont.Advanced.Shadow != null ? NewFont.Advanced.Shadow.ShadowColor : "Black"; }
            set { if (NewFont.Advanced?.Shadow != null) NewFont.Advanced.Shadow.ShadowColor = value; }
        }

        /// <summary>
        /// Reads null when there is no Shadow object, and writes are dropped in that case. A null
        /// value written while Shadow exists is stored as 0.
        /// </summary>
        public int? ShadowOffsetX
        {
            get { return NewFont.Advanced.Shadow?.ShadowOffsetX; }
            set { if (NewFont.Advanced?.Shadow != null) NewFont.Advanced.Shadow.ShadowOffsetX = value ?? 0; }
        }

        /// <summary>
        /// Same rules as ShadowOffsetX, applied to the vertical offset.
        /// </summary>
        public int? ShadowOffsetY { get { return NewFont.Advanced.Shadow?.ShadowOffsetY; }
            set { if (NewFont.Advanced?.Shadow != null) NewFont.Advanced.Shadow.ShadowOffsetY = value ?? 0; }
        }

        /// <summary>
        /// Builds a detached FontModel from the adapter's current values, so later edits to the
        /// copy do not reach the wrapped font. Underline and orientation come from the adapter's
        /// fixed values, false and LeftToRight.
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
        /// The explicit interface versions all route to the public Clone. This one casts the
        /// resulting FontModel to IFontInfo.
        /// </summary>
        IFontInfo IFontInfo.Clone()
        {
            return (IFontInfo)Clone();
        }

        /// <summary>
        /// Uses an as-cast, so by the language rules the result is null rather than an exception if
        /// the FontModel is not an IEditableFontInfo.
        /// </summary>
        IEditableFontInfo IEditableFontInfo.Clone()
        {
            return Clone() as IEditableFontInfo;
        }

        /// <summary>
        /// Copies every value from the given font through the adapter's setters, so the setters'
        /// rules apply. Underline and orientation are ignored, null spacing or offsets become 0,
        /// and shadow values are dropped when the wrapped font has no Shadow object. A null font
        /// fails on the first member access.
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

        IReadonlyFont IReadonlyFont.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The wrapped font. Assigning the same reference is a no-op; a different one raises
        /// PropertyChanged for NewFont unless isStartBuild is set.
        /// </summary>
        public INewFontInfo NewFont
        {
            get { return _newFont; }
            set
            {
                if (value == _newFont)
                {
                    return;
                }
				_newFont = value;
				// While the static isStartBuild flag is true, replacing the font raises no
				// notification.
				if (!isStartBuild)
				{
					OnPropertyChanged(() => NewFont);
				}
            }
        }
	    /// <summary>
	    /// Static, so setting it affects every instance of this adapter at once.
	    /// </summary>
	    public static bool isStartBuild = false;

		/// <summary>
		/// Rejects a null font before assigning it, so NewFont is non-null once construction
		/// finishes.
		/// </summary>
		public NewFontInfoToEditableFontInfoAdapter([NotNull] INewFontInfo newFontData)
        {
            NewFont = newFontData ?? throw new ArgumentNullException(nameof(newFontData));
	        
        }

		/// <summary>
		/// Runs once for the type. Each registration ties a path on the wrapped font to a
		/// PropertyChanged for the adapter property that forwards it, so views bound to the adapter
		/// refresh when the underlying font changes.
		/// </summary>
		static NewFontInfoToEditableFontInfoAdapter()
        {
           
            // IsUnderline and Orientation get no registration, since their adapter values are
            // constants.
            var dependsOn = Register<NewFontInfoToEditableFontInfoAdapter>();
            dependsOn.Call(t =>
                {
                    t.OnPropertyChanged(() => t.FontSize);
                }).OnChanged(t => t.NewFont.FontSize);
            dependsOn.Call(t =>
                {
                    t.OnPropertyChanged(() => t.Alignment);
                }).OnChanged(t => t.NewFont.Alignment);
            dependsOn.Call(t =>
                {
                    t.OnPropertyChanged(() => t.FontColor);
                }).OnChanged(t => t.NewFont.FontColor);
            dependsOn.Call(t =>
                {
                    t.OnPropertyChanged(() => t.FontName);
                }).OnChanged(t => t.NewFont.FontName);
            dependsOn.Call(t =>
                {
                    t.OnPropertyChanged(() => t.FontType);
                }).OnChanged(t => t.NewFont.FontType);
            dependsOn.Call(t =>
                {
                    t.OnPropertyChanged(() => t.IsBold);
                }).OnChanged(t => t.NewFont.IsBold);
            dependsOn.Call(t =>
                {
                    t.OnPropertyChanged(() => t.IsItalic);
                }).OnChanged(t => t.NewFont.IsItalic);
            dependsOn.Call(t =>
                {
                    t.OnPropertyChanged(() => t.IsMonospaced);
                }).OnChanged(t => t.NewFont.IsMonospaced);
            dependsOn.Call(t =>
                {
                    // From here on the watched paths run through NewFont.Advanced, and the last
                    // three through Advanced.Shadow.
                    t.OnPropertyChanged(() => t.HorizontalScaling);
                }).OnChanged(t => t.NewFont.Advanced.HorizontalScaling);
            dependsOn.Call(t =>
                {

                    t.OnPropertyChanged(() => t.LineSpace);

                }).OnChanged(t => t.NewFont.Advanced.LineSpace);
            dependsOn.Call(t =>
                {

                    t.OnPropertyChanged(() => t.HorizontalScalingIsEnabled);

                }).OnChanged(t => t.NewFont.Advanced.UseHorizontalScaling);
            dependsOn.Call(t =>
                {

                    t.OnPropertyChanged(() => t.ShadowEffectIsEnabled);

                }).OnChanged(t => t.NewFont.Advanced.UseShadow);
            dependsOn.Call(t =>
                {

                    t.OnPropertyChanged(() => t.WordSpace);

                }).OnChanged(t => t.NewFont.Advanced.WordSpace);
            dependsOn.Call(t =>
                {

                    t.OnPropertyChanged(() => t.ShadowColor);

                }).OnChanged(t => t.NewFont.Advanced.Shadow.ShadowColor);
            dependsOn.Call(t =>
                {

                    t.OnPropertyChanged(() => t.ShadowOffsetX);

                }).OnChanged(t => t.NewFont.Advanced.Shadow.ShadowOffsetX);
            dependsOn.Call(t =>
                {

                    t.OnPropertyChanged(() => t.ShadowOffsetY);

                }).OnChanged(t => t.NewFont.Advanced.Shadow.ShadowOffsetY);

        }
    }
}
