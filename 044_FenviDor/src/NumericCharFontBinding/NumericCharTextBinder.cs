/*
 * Keeps a numeric-char part's text display model in step with its stored font data. The
 * constructor builds a NewFontTextInfo, copies the text and font into it, and pushes the stored
 * alignment and margin into it. It then wires events in both directions. Changes to the position
 * data or to the font-style choice flow into FontTextInfo, and alignment or margin edits on
 * FontTextInfo flow back into the position data. Paired re-entrancy flags stop each direction from
 * echoing back into the other, and DisposeCore removes the three handlers that Initialize adds.
 */
namespace NumericCharFontBinding
{
    using System;
    using System.ComponentModel;
    using System.Windows;

    using Csla.Core;

    using Torvoto.Model;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.Font;
    using FenviDor.GraphicsDesigner.Binders.Text;
    using FenviDor.Hmi.Models.Font;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;

    using NumericCharLayout;

    /// <summary>
    /// Two-way binder between a NumericCharInfo's FontData and the FontTextInfo shown to the view.
    /// </summary>
    internal class NumericCharTextBinder : DisposableInfo
    {
        private readonly NumericCharInfo _numericCharInfo;

        /// <summary>
        /// Each property has two flags: the "View" flag is set while data is being written into
        /// FontTextInfo, and the "Data" flag while FontTextInfo is being written back into the
        /// position data.
        /// </summary>
        private bool _isUpdatingViewHorizontalAlignment;

        private bool _isUpdatingDataHorizontalAlignment;

        private bool _isUpdatingViewMargin;

        private bool _isUpdatingDataMargin;

        private bool _isUpdatingViewVerticalAlignment;

        private bool _isUpdatingDataVerticalAlignment;

        private readonly NumericCharTextInfo _textInfo;

        private NewFontTextInfo _fontTextInfo;

        /// <summary>
        /// Holds the text, font, alignments and margin for the view; the setter is private, so the
        /// binder creates the only instance, in the constructor.
        /// </summary>
        public NewFontTextInfo FontTextInfo { get => _fontTextInfo; private set => this._fontTextInfo = value; }

        public NumericCharTextBinder(NumericCharInfo numericCharInfo)
        {
            // The null check comes first because FontData, used throughout Initialize, reads
            // straight from this field.
            this._numericCharInfo = numericCharInfo ?? throw new ArgumentNullException("numericCharInfo");
            FontTextInfo = new NewFontTextInfo();
            this._textInfo = new NumericCharTextInfo(numericCharInfo);
            // Initialize needs _textInfo and FontTextInfo, so it must run after both are assigned.
            this.Initialize();
        }

        private NewFontWithPostionData FontData => this._numericCharInfo.FontData;

        private void Initialize()
        {
            // Sets the first text before subscribing, so later text changes arrive only through
            // OnTextInfoPropertyChanged.
            this.UpdateText();
            this._textInfo.PropertyChanged += new PropertyChangedEventHandler(this.OnTextInfoPropertyChanged);

            NewFontWithFontStyleData fontWithStyle = this.FontData.FontWithStyle;
            // With a style in use, the font comes from the current project's style library. If
            // there is no project, or the lookup returns something that is not a NewFontData, a
            // font built from NewFontDto.Default() is used instead.
            if (fontWithStyle.UseFontStyle)
            {
                IHmiProject project = HmiServices.ProjectService.CurrentProject;
                object styleFont = null;
                if (project != null)
                {
                    styleFont = project.Services.FontStyleLibraryService.GetNewFontByFontStyleName(fontWithStyle.FontStyleName);
                }

                NewFontData font = styleFont as NewFontData;
                // Assigns the library font's Clone result rather than the library instance itself.
                this.FontTextInfo.Font = font?.Clone() ?? new NewFontData(NewFontDto.Default());
            }
            else
            {
                this.FontTextInfo.Font = fontWithStyle.Font;
            }

            // These writes happen before FontTextInfo.PropertyChanged is subscribed below, so they
            // cannot be sent back into the position data.
            this.UpdateViewHorizontalAlignment();
            this.UpdateViewVerticalAlignment();
            this.UpdateViewMargin();

            // Subscribing here, after all initial values are set, starts the two-way sync.
            this.FontData.ChildChanged += new EventHandler<ChildChangedEventArgs>(this.OnFontDataChildChanged);
            this.FontTextInfo.PropertyChanged += new PropertyChangedEventHandler(this.OnFontTextInfoPropertyChanged);
        }

        private void OnTextInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Text matters; other property changes on the text info are ignored.
            if (e.PropertyName == "Text")
            {
                this.UpdateText();
            }
        }

        private void UpdateText()
        {
            this.FontTextInfo.Text = this._textInfo.Text;
        }

        /// <summary>
        /// Sends an edit of one of the three layout properties back to the position data. Other
        /// properties, such as Text and Font, flow one way only.
        /// </summary>
        private void OnFontTextInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HorizontalAlignment")
            {
                this.UpdateDataHorizontalAlignment();
            }
            else
            {
                if (e.PropertyName == "VerticalAlignment")
                {
                    this.UpdateDataVerticalAlignment();
                }
                else
                {
                    if (e.PropertyName == "Margin")
                    {
                        this.UpdateDataMargin();
                    }
                }
            }
        }

        /// <summary>
        /// Example: while this method sets HorizontalAlignment, _isUpdatingViewHorizontalAlignment
        /// is true. If FontTextInfo raises its change event during the set,
        /// UpdateDataHorizontalAlignment sees the flag and returns, so the value is not written
        /// back into the data.
        /// </summary>
        private void UpdateViewHorizontalAlignment()
        {
            // Skips when the change started from the view side, so a data write does not bounce
            // back into FontTextInfo.
            if (this._isUpdatingDataHorizontalAlignment)
            {
                return;
            }

            try
            {
                this._isUpdatingViewHorizontalAlignment = true;
                this.FontTextInfo.HorizontalAlignment = NumericCharLayoutExtensions.ToWpfHorizontalAlignment(this.FontData.FontPostion.HorizontalAlignmentType);
            }
            finally
            {
                // Clearing the flag in finally keeps the guard from sticking on if the conversion
                // or the setter throws.
                this._isUpdatingViewHorizontalAlignment = false;
            }
        }

        private void UpdateDataHorizontalAlignment()
        {
            if (this._isUpdatingViewHorizontalAlignment)
            {
                return;
            }

            try
            {
                this._isUpdatingDataHorizontalAlignment = true;
                // Converts the WPF alignment back into the numeric-char alignment type stored in
                // the position data.
                this.FontData.FontPostion.HorizontalAlignmentType = NumericCharLayoutExtensions.ToNumericCharHorizontalAlignment(this.FontTextInfo.HorizontalAlignment);
            }
            finally
            {
                this._isUpdatingDataHorizontalAlignment = false;
            }
        }

        /// <summary>
        /// Follows the same guard pattern as the horizontal pair, using the vertical flags.
        /// </summary>
        private void UpdateViewVerticalAlignment()
        {
            if (this._isUpdatingDataVerticalAlignment)
            {
                return;
            }

            try
            {
                this._isUpdatingViewVerticalAlignment = true;
                this.FontTextInfo.VerticalAlignment = NumericCharLayoutExtensions.ToWpfVerticalAlignment(this.FontData.FontPostion.VerticalAlignmentType);
            }
            finally
            {
                this._isUpdatingViewVerticalAlignment = false;
            }
        }

        private void UpdateDataVerticalAlignment()
        {
            if (this._isUpdatingViewVerticalAlignment)
            {
                return;
            }

            try
            {
                this._isUpdatingDataVerticalAlignment = true;
                this.FontData.FontPostion.VerticalAlignmentType = NumericCharLayoutExtensions.ToNumericCharVerticalAlignment(this.FontTextInfo.VerticalAlignment);
            }
            finally
            {
                this._isUpdatingDataVerticalAlignment = false;
            }
        }

        /// <summary>
        /// Builds the view margin from the position data through GetFontPositionMargin, guarded by
        /// the margin flags.
        /// </summary>
        private void UpdateViewMargin()
        {
            if (this._isUpdatingDataMargin)
            {
                return;
            }

            try
            {
                this._isUpdatingViewMargin = true;
                this.FontTextInfo.Margin = NumericCharLayoutExtensions.GetFontPositionMargin(this.FontData.FontPostion);
            }
            finally
            {
                this._isUpdatingViewMargin = false;
            }
        }

        private void UpdateDataMargin()
        {
            if (this._isUpdatingViewMargin)
            {
                return;
            }

            try
            {
                this._isUpdatingDataMargin = true;
                // SetFontPositionMargin writes the view margin back into the position object
                // passed to it.
                NumericCharLayoutExtensions.SetFontPositionMargin(this.FontData.FontPostion, this.FontTextInfo.Margin);
            }
            finally
            {
                this._isUpdatingDataMargin = false;
            }
        }

        /// <summary>
        /// Handles changes inside FontData's child objects: the position data and the
        /// font-with-style data.
        /// </summary>
        private void OnFontDataChildChanged(object sender, ChildChangedEventArgs e)
        {
            object child = e.ChildObject;
            if (child == null)
            {
                return;
            }

            // Any property change on the position object refreshes all three view values. This
            // runs whichever property changed, and the View flags stop it from being written back.
            if (child == this.FontData.FontPostion && e.PropertyChangedArgs != null)
            {
                this.UpdateViewHorizontalAlignment();
                this.UpdateViewMargin();
                this.UpdateViewVerticalAlignment();
                this.UpdateViewMargin();
            }

            // Past this point only the font-with-style child is handled; changes to any other
            // child end here.
            if (child != this.FontData.FontWithStyle)
            {
                return;
            }

            string propertyName = e.PropertyChangedArgs.PropertyName;
            // Only a change to UseFontStyle or FontStyleName affects which font is shown. Other
            // font-with-style properties do not re-resolve the font here.
            if (propertyName != NewFontWithFontStyleData.UseFontStyleProperty.Name
                && propertyName != NewFontWithFontStyleData.FontStyleNameProperty.Name)
            {
                return;
            }

            NewFontWithFontStyleData fontWithStyle = this.FontData.FontWithStyle;
            // Resolves the font the same way Initialize does: a style-library lookup with a
            // default fallback, or the font stored directly on the data.
            if (fontWithStyle.UseFontStyle)
            {
                IHmiProject project = HmiServices.ProjectService.CurrentProject;
                object styleFont = null;
                if (project != null)
                {
                    styleFont = project.Services.FontStyleLibraryService.GetNewFontByFontStyleName(fontWithStyle.FontStyleName);
                }

                NewFontData font = styleFont as NewFontData;
                this.FontTextInfo.Font = font?.Clone() ?? new NewFontData(NewFontDto.Default());
            }
            else
            {
                this.FontTextInfo.Font = fontWithStyle.Font;
            }
        }

        /// <summary>
        /// Removes the same three handlers that Initialize added. Delegates built from the same
        /// method and target compare equal, so the removal detaches them.
        /// </summary>
        protected override void DisposeCore()
        {
            base.DisposeCore();
            this._textInfo.PropertyChanged -= new PropertyChangedEventHandler(this.OnTextInfoPropertyChanged);
            this.FontData.ChildChanged -= new EventHandler<ChildChangedEventArgs>(this.OnFontDataChildChanged);
            this.FontTextInfo.PropertyChanged -= new PropertyChangedEventHandler(this.OnFontTextInfoPropertyChanged);
        }
    }
}
