/*
 * Keeps a numeric-char part's font settings and a NewFontTextInfo in sync for text binding. Text
 * and font go one way, from the part into FontTextInfo. Margin and horizontal and vertical
 * alignment go both ways: Update* methods copy values from the part's FontPostion into
 * FontTextInfo, and Set* methods copy them back. Each direction raises a flag that the opposite
 * direction checks, so a change coming back from the other side is dropped instead of looping. The
 * constructor fills FontTextInfo before it subscribes to events, and DisposeCore removes the same
 * three handlers.
 */
using System;
using Csla;
using System.ComponentModel;
using FenviDor.Hmi.Models.Font;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Services;
using FenviDor.Font;
using Torvoto.Model;
using FenviDor.GraphicsDesigner.Binders.Text;
using NumericCharLayout;


namespace FontBinding
{
    internal class NumericCharFontBinder : DisposableInfo
    {
        private readonly NumericCharInfo _numericCharInfo;

        private NewFontTextInfo _fontTextInfo;

        public NewFontTextInfo FontTextInfo
        {
            get { return _fontTextInfo; }
            private set
            {
                _fontTextInfo = value;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null part. The order matters: textInfo must exist
        /// before InitFontTextinfo reads its Text. The initial values are pushed before InitEvents,
        /// so they don't trigger OnFontTextInfoPropertyChanged and write back into the part.
        /// </summary>
        public NumericCharFontBinder(NumericCharInfo numericCharInfo)
        {
            if (numericCharInfo == null)
            {
                throw new ArgumentNullException("numericCharInfo");
            }

            _numericCharInfo = numericCharInfo;

            FontTextInfo = new NewFontTextInfo();

            textInfo = new NumericCharTextInfo(numericCharInfo);

            InitFontTextinfo();
            InitEvents();
        }

        /// <summary>
        /// Subscribes to three sources: text changes from textInfo, nested changes under the part's
        /// FontData, and edits made on FontTextInfo.
        /// </summary>
        private void InitEvents()
        {
            textInfo.PropertyChanged += this.OnTextInfoPropertyChanged;
            this._numericCharInfo.FontData.ChildChanged += this.OnCharFontDataChanged;
            FontTextInfo.PropertyChanged += this.OnFontTextInfoPropertyChanged;
        }
        private readonly NumericCharTextInfo textInfo;
        /// <summary>
        /// Copies the current text, font and layout into FontTextInfo without going through any
        /// change handler.
        /// </summary>
        private void InitFontTextinfo()
        {
            this.FontTextInfo.Text = textInfo.Text;

            // When a font style is in use, the font is looked up by style name in the current
            // project's style library and cloned. It falls back to NewFontDto.Default() when there
            // is no project or no match. Otherwise the part's own Font object is assigned without
            // Clone.
            if (this._numericCharInfo.FontData.FontWithStyle.UseFontStyle)
            {
                NewFontData fontData = null;
                if (FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject != null)
                {
                    fontData = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.FontStyleLibraryService.GetNewFontByFontStyleName(this._numericCharInfo.FontData.FontWithStyle.FontStyleName) as NewFontData;
                }
                this.FontTextInfo.Font = fontData?.Clone() ?? new NewFontData(NewFontDto.Default());
            }
            else
            {
                this.FontTextInfo.Font = this._numericCharInfo.FontData.FontWithStyle.Font;
            }

            this.UpdateHorizontalAlignment();
            this.UpdateVerticalAlignment();
            this.UpdateMargin();
        }


        /// <summary>
        /// Only the "Text" property is forwarded; other textInfo changes are ignored.
        /// </summary>
        private void OnTextInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName== "Text")
            {
                this.FontTextInfo.Text = textInfo.Text;
            }
        }
        /// <summary>
        /// Handles changes nested under FontData. A FontPostion change with property args re-reads
        /// alignment and margin into FontTextInfo. A FontWithStyle change re-resolves the font only
        /// when UseFontStyle or FontStyleName changed.
        /// </summary>
        private void OnCharFontDataChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            if (e.ChildObject == null)
            {
                return;
            }
            // These Update* calls return early while the matching Set* is writing to FontPostion,
            // so FontTextInfo isn't overwritten by its own echo.
            if (e.ChildObject == this._numericCharInfo.FontData.FontPostion && e.PropertyChangedArgs != null)
            {
                this.UpdateHorizontalAlignment();
                this.UpdateMargin();
                this.UpdateVerticalAlignment();
                this.UpdateMargin();
            }
            else if (e.ChildObject == this._numericCharInfo.FontData.FontWithStyle)
            {
                if (e.PropertyChangedArgs.PropertyName == NewFontWithFontStyleData.UseFontStyleProperty.Name
                    || e.PropertyChangedArgs.PropertyName == NewFontWithFontStyleData.FontStyleNameProperty.Name)
                {
                    // Same style lookup and default fallback as InitFontTextinfo, applied when
                    // style settings change after construction.
                    if (this._numericCharInfo.FontData.FontWithStyle.UseFontStyle)
                    {
                        NewFontData fontData = null;
                        if (FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject != null)
                        {
                            fontData = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.FontStyleLibraryService.GetNewFontByFontStyleName(this._numericCharInfo.FontData.FontWithStyle.FontStyleName) as NewFontData;
                        }
                        this.FontTextInfo.Font = fontData?.Clone() ?? new NewFontData(NewFontDto.Default());
                    }
                    else
                    {
                        this.FontTextInfo.Font = this._numericCharInfo.FontData.FontWithStyle.Font;
                    }
                }
            }
        }
        /// <summary>
        /// Routes edits made on FontTextInfo back into the part, matched by property name string.
        /// </summary>
        private void OnFontTextInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Margin")
            {
                this.SetMargin();
            }
            else if (e.PropertyName == "HorizontalAlignment")
            {
                this.SetHorizontalAlignment();
            }
            else if (e.PropertyName == "VerticalAlignment")
            {
                this.SetVerticalAlignment();
            }
        }
        /// <summary>
        /// Skipped while UpdateMargin is assigning FontTextInfo.Margin, since that change came from
        /// the part itself.
        /// </summary>
        private void SetMargin()
        {
            if (this._marginUpdate)
            {
                return;
            }
            try
            {
                // Set for the duration of the write so that UpdateMargin ignores any change it
                // raises; finally clears it even if the write throws.
                _fonttextinfomarginchanging = true;
                NumericCharLayoutExtensions.SetFontPositionMargin(this._numericCharInfo.FontData.FontPostion, this.FontTextInfo.Margin);
            }
            finally
            {
                _fonttextinfomarginchanging = false;
            }
        }

        /// <summary>
        /// Read by UpdateMargin; true only while SetMargin is writing into FontPostion.
        /// </summary>
        private bool _fonttextinfomarginchanging = false;

        

        /// <summary>
        /// Example: a user sets FontTextInfo.HorizontalAlignment. This method raises its flag and
        /// writes the converted value to FontPostion. If that raises ChildChanged,
        /// UpdateHorizontalAlignment sees the flag and returns.
        /// </summary>
        private void SetHorizontalAlignment()
        {
            if (this._horizontalalignmentupdating)
            {
                return;
            }
            try
            {
                this._fonttextinfohorizontalalignmentupdating = true;
                this._numericCharInfo.FontData.FontPostion.HorizontalAlignmentType = NumericCharLayoutExtensions.ToNumericCharHorizontalAlignment(this.FontTextInfo.HorizontalAlignment);
            }
            finally
            {
                this._fonttextinfohorizontalalignmentupdating = false;
            }
        }

        private bool _fonttextinfohorizontalalignmentupdating = false;


        /// <summary>
        /// Vertical counterpart of SetHorizontalAlignment, guarded by _verticalalignmentupdating.
        /// </summary>
        private void SetVerticalAlignment()
        {
            if (this._verticalalignmentupdating)
            {
                return;
            }
            try
            {
                this._fonttextinfoverticalalignmentupdating = true;
                this._numericCharInfo.FontData.FontPostion.VerticalAlignmentType = NumericCharLayoutExtensions.ToNumericCharVerticalAlignment(this.FontTextInfo.VerticalAlignment);
            }
            finally
            {
                this._fonttextinfoverticalalignmentupdating = false;
            }
        }


        private bool _fonttextinfoverticalalignmentupdating = false;
        /// <summary>
        /// Detaches the three handlers added in InitEvents, so the part and textInfo no longer call
        /// into this binder.
        /// </summary>
        protected override void DisposeCore()
        {
            base.DisposeCore();

            textInfo.PropertyChanged -= this.OnTextInfoPropertyChanged;
            this._numericCharInfo.FontData.ChildChanged -= this.OnCharFontDataChanged;
            FontTextInfo.PropertyChanged -= this.OnFontTextInfoPropertyChanged;
        }

        /// <summary>
        /// True only while UpdateMargin assigns FontTextInfo.Margin; SetMargin checks it.
        /// </summary>
        private bool _marginUpdate = false;

        /// <summary>
        /// Converts FontPostion into a margin and assigns it to FontTextInfo, unless SetMargin is
        /// the current source of the change.
        /// </summary>
        private void UpdateMargin()
        {
            if(this._fonttextinfomarginchanging)
            {
                return;
            }
            try
            {
                this._marginUpdate = true;
                this.FontTextInfo.Margin = NumericCharLayoutExtensions.GetFontPositionMargin(this._numericCharInfo.FontData.FontPostion);
            }
            finally
            {
                this._marginUpdate = false;
            }
        }

        /// <summary>
        /// True while UpdateHorizontalAlignment writes to FontTextInfo; SetHorizontalAlignment
        /// checks it.
        /// </summary>
        private bool _horizontalalignmentupdating = false;

        /// <summary>
        /// Maps the part's alignment type to the WPF HorizontalAlignment on FontTextInfo.
        /// </summary>
        private void UpdateHorizontalAlignment()
        {
            if (this._fonttextinfohorizontalalignmentupdating)
            {
                return;
            }
            try
            {
                this._horizontalalignmentupdating = true;
                this.FontTextInfo.HorizontalAlignment = NumericCharLayoutExtensions.ToWpfHorizontalAlignment(this._numericCharInfo.FontData.FontPostion.HorizontalAlignmentType);
            }
            finally
            {
                this._horizontalalignmentupdating = false;
            }
        }

        /// <summary>
        /// True while UpdateVerticalAlignment writes to FontTextInfo; SetVerticalAlignment checks
        /// it.
        /// </summary>
        private bool _verticalalignmentupdating = false;
        /// <summary>
        /// Maps the part's vertical alignment type to the WPF value on FontTextInfo, unless
        /// SetVerticalAlignment is running.
        /// </summary>
        private void UpdateVerticalAlignment()
        {
            if (this._fonttextinfoverticalalignmentupdating)
            {
                return;
            }
            try
            {
                this._verticalalignmentupdating = true;
                this.FontTextInfo.VerticalAlignment = NumericCharLayoutExtensions.ToWpfVerticalAlignment(this._numericCharInfo.FontData.FontPostion.VerticalAlignmentType);
            }
            finally
            {
                this._verticalalignmentupdating = false;
            }
        }
    }
}
