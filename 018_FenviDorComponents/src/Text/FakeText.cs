/*
 * Presents a text entry whose content comes from an ITextSource, whose font comes from an
 * IEditableFontInfo and whose alignment and margin come from an ITextPosition, and keeps its
 * measured size in step with them. The static constructor registers dependency callbacks, so a
 * change to the source text, to any listed font property or to a position property calls one of
 * the On...Changed handlers. Those handlers copy the text, re-measure it through
 * TextUtils.GetTextSize and add the margin to get the ...WithPosition sizes, raising property
 * changes along the way. The constructor must assign all three collaborators before the first
 * refresh, and _initing keeps the handlers idle until then.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using ContinuousLinq;
using ContinuousLinq.Reactive;

namespace FenviDor.Components.Text
{
    public class FakeText : ReactiveObject, IText
    {
        #region Fields

        /// <summary>
        /// True only while the constructor assigns its collaborators, and every dependency handler
        /// returns early while it is set. A TextSource assignment may fire OnTextChanged while Font
        /// is still unassigned.
        /// </summary>
        private readonly bool _initing;

        /// <summary>
        /// One shared, read-only empty collection, created once in the static constructor, so
        /// callers can hand it out without allocating.
        /// </summary>
        [NotNull]
        public static ReadOnlyContinuousCollection<IText> EmptyTexts { get; private set; }

        private string _text;
        
        private IEditableFontInfo _font;

        private double _width;
        private double _height;
        private double _widthWithPosition;
        private double _heightWithPosition;

        private ITextSource _textSource;
        private ITextPosition _textPosition;

        #endregion

        #region Construct

        /// <summary>
        /// Runs once per type. Each Call/OnChanged pair makes the reactive base invoke the handler
        /// on an instance when the named nested property of that instance changes.
        /// </summary>
        static FakeText()
        {
            EmptyTexts = new ObservableCollection<IText>().AsReadOnly();
            var dependsOn = ReactiveObject.Register<FakeText>();
            dependsOn.Call(t => t.OnTextChanged()).OnChanged(t => t.TextSource.Text);
            // Any listed font attribute can change the measured extent, so each one leads only to
            // a re-measure; the text itself is not reread.
            dependsOn.Call(t => t.OnFontPropertyChanged())
                     .OnChanged(t => t.Font.FontType)
                     .OnChanged(t => t.Font.FontSize)
                     .OnChanged(t => t.Font.HorizontalScalingIsEnabled)
                     .OnChanged(t => t.Font.HorizontalScaling)
                     .OnChanged(t => t.Font.IsBold)
                     .OnChanged(t => t.Font.IsMonospaced)
                     .OnChanged(t => t.Font.IsUnderline)
                     .OnChanged(t => t.Font.LineSpace)
                     .OnChanged(t => t.Font.WordSpace)
                     .OnChanged(t => t.Font.Orientation)
                     .OnChanged(t => t.Font.FontName);
            dependsOn.Call(t => t.OnHorizontalAlignmentChanged()).OnChanged(t => t.TextPosition.HorizontalAlignment);
            dependsOn.Call(t => t.OnVerticalAlignmentChanged()).OnChanged(t => t.TextPosition.VerticalAlignment);
            dependsOn.Call(t => t.OnMarginChanged()).OnChanged(t => t.TextPosition.Margin);
        }

        #endregion

        #region Texts

        public int StatusId { get; private set; }

        public int LanguageId { get; private set; }

        /// <summary>
        /// Copy of TextSource.Text, taken by RefreshText. An equal value is ignored and raises no
        /// change.
        /// </summary>
        public string Text
        {
            get { return _text; }
            private set
            {
                if (value == _text)
                    return;

                _text = value;
                OnPropertyChanged(() => Text);
            }
        }

        #endregion

        #region Fonts

        IReadonlyFont IReadonlyText.Font { get { return Font; } }

        public IEditableFontInfo Font
        {
            get { return _font; }
            private set
            {
                if (value == _font)
                    return;

                _font = value;
                OnPropertyChanged(() => Font);
            }
        }

        #endregion

        #region Positions

        /// <summary>
        /// Reads and writes go straight through to TextPosition. The setter raises nothing itself;
        /// the change is raised by OnHorizontalAlignmentChanged once
        /// TextPosition.HorizontalAlignment reports the new value.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return TextPosition.HorizontalAlignment; }
            set
            {
                if (value == HorizontalAlignment)
                    return;

                TextPosition.HorizontalAlignment = value;
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return TextPosition.VerticalAlignment; }
            set
            {
                if (value == VerticalAlignment)
                    return;

                TextPosition.VerticalAlignment = value;
            }
        }

        /// <summary>
        /// The margin lives on TextPosition as well. When TextPosition.Margin changes,
        /// OnMarginChanged recomputes WidthWithPosition and HeightWithPosition before raising
        /// Margin.
        /// </summary>
        public Thickness Margin
        {
            get { return TextPosition.Margin; }
            set
            {
                if (value == Margin)
                    return;

                TextPosition.Margin = value;
            }
        }

        /// <summary>
        /// Measured text width, or 0 for null or empty text. DoubleUtil.AreClose keeps a near-equal
        /// result from raising a change.
        /// </summary>
        public double Width
        {
            get { return _width; }
            private set
            {
                if (DoubleUtil.AreClose(value, _width))
                    return;

                _width = value;
                OnPropertyChanged(() => Width);
            }
        }

        public double Height
        {
            get { return _height; }
            private set
            {
                if (DoubleUtil.AreClose(value, _height))
                    return;

                _height = value;
                OnPropertyChanged(() => Height);
            }
        }

        /// <summary>
        /// Width plus the left and right margins. For example, width 80 with margin left 4 and
        /// right 6 gives 90.
        /// </summary>
        public double WidthWithPosition
        {
            get { return _widthWithPosition; }
            private set
            {
                if (DoubleUtil.AreClose(value, _widthWithPosition))
                    return;

                _widthWithPosition = value;
                OnPropertyChanged(() => WidthWithPosition);
            }
        }

        public double HeightWithPosition
        {
            get { return _heightWithPosition; }
            private set
            {
                if (DoubleUtil.AreClose(value, _heightWithPosition))
                    return;

                _heightWithPosition = value;
                OnPropertyChanged(() => HeightWithPosition);
            }
        }

        #endregion

        [NotNull]
        public ITextSource TextSource
        {
            get { return _textSource; }
            private set
            {
                if (value == _textSource)
                    return;

                _textSource = value;
                OnPropertyChanged(() => TextSource);
            }
        }

        [NotNull]
        public ITextPosition TextPosition
        {
            get { return _textPosition; }
            private set
            {
                if (value == _textPosition)
                    return;

                _textPosition = value;
                OnPropertyChanged(() => TextPosition);
            }
        }

        #region Methods
        #region Construct

        /// <summary>
        /// statusId and languageId are only validated and stored here; nothing else in this class
        /// reads them.
        /// </summary>
        public FakeText(int statusId, int languageId, [NotNull] ITextSource textSource,
                        [NotNull] IEditableFontInfo fontInfo, [NotNull] ITextPosition textPosition)
        {
            if (textSource == null)
                throw new ArgumentNullException("textSource");
            if (fontInfo == null)
                throw new ArgumentNullException("fontInfo");
            if (textPosition == null)
                throw new ArgumentNullException("textPosition");

            // The argument checks run before _initing is set, so a rejected argument leaves no
            // state assigned.
            TextLibraryIdConstraint.CheckStatusIdArgument(statusId, "statusId");
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            // Order matters. RefreshText must run before RefreshSize, which measures Text with
            // Font, so Font has to be assigned before either refresh.
            _initing = true;
            StatusId = statusId;
            LanguageId = languageId;
            TextSource = textSource;
            TextPosition = textPosition;
            Font = fontInfo;
            RefreshText();
            RefreshSize();
            _initing = false;
        }

        #endregion

        #region EventChained

        /// <summary>
        /// The source text changed, so it is copied first and then re-measured, because the size
        /// depends on the new string.
        /// </summary>
        private void OnTextChanged()
        {
            if (_initing)
                return;

            RefreshText();
            RefreshSize();
        }

        private void OnFontPropertyChanged()
        {
            if (_initing)
                return;

            RefreshSize();
        }

        private void OnHorizontalAlignmentChanged()
        {
            if (_initing)
                return;

            OnPropertyChanged(() => HorizontalAlignment);
        }

        private void OnVerticalAlignmentChanged()
        {
            if (_initing)
                return;

            OnPropertyChanged(() => VerticalAlignment);
        }

        /// <summary>
        /// A margin change affects only the ...WithPosition sizes, so the measured Width and Height
        /// are left untouched.
        /// </summary>
        private void OnMarginChanged()
        {
            if (_initing)
                return;

            RefreshWidthWithPosition();
            RefreshHeightWithPosition();
            OnPropertyChanged(() => Margin);
        }

        #endregion

        #region Refreshers

        private void RefreshText()
        {
            Text = TextSource.Text;
        }

        /// <summary>
        /// Null or empty text is not measured. Both sizes drop to 0, and the ...WithPosition values
        /// become the margin sums alone.
        /// </summary>
        private void RefreshSize()
        {
            if (Text.IsNullOrEmpty())
            {
                SetWidth(0d);
                SetHeight(0d);
                return;
            }

            var textSize = TextUtils.GetTextSize(Text, Font, false, false);
            SetWidth(textSize.Width);
            SetHeight(textSize.Height);
        }

        /// <summary>
        /// Setting Width and then deriving WidthWithPosition keeps the two consistent in one step;
        /// SetHeight does the same vertically.
        /// </summary>
        private void SetWidth(double width)
        {
            Width = width;
            RefreshWidthWithPosition();
        }

        private void RefreshWidthWithPosition()
        {
            WidthWithPosition = Width + Margin.Left + Margin.Right;
        }

        private void SetHeight(double height)
        {
            Height = height;
            RefreshHeightWithPosition();
        }

        private void RefreshHeightWithPosition()
        {
            HeightWithPosition = Height + Margin.Top + Margin.Bottom;
        }

        #endregion

        #endregion
    }
}
