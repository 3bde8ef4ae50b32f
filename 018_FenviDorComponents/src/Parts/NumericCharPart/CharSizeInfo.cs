/*
 * Computes the minimum width and height a numeric-char part needs in its character modes, and
 * keeps them current as its settings change. The constructor resolves the font to measure with.
 * Init then subscribes to change events on the shared NumericCharInfo and its FontData, and runs
 * each refresh once. The event handlers pick which refreshes to rerun from the changed child
 * object and property name. RefreshMinCharSize measures one character cell and RefreshMinSize
 * multiplies it out, so the cell is re-measured before the minimum size whenever the font changes;
 * both return early in the two numeric modes.
 */
using System;
using System.Windows;
using Csla;
using Csla.Core;
using FenviDor.Font;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    ///     数字字符字符大小信息
    /// </summary>
    public class CharSizeInfo : NumericCharSizeInfo
    {
        /// <summary>
        /// Source of every setting read here; its events drive recomputation until DisposeCore
        /// unsubscribes.
        /// </summary>
        private readonly NumericCharInfo _numericCharInfo;

        #region 属性

        /// <summary>
        /// One character cell as measured by RefreshMinCharSize; it stays at zero size in the
        /// numeric modes and until first measured.
        /// </summary>
        private Size MinCharSize { get; set; }
        /// <summary>
        /// Font used for measuring and for word and line spacing; it is replaced whenever the font
        /// source changes.
        /// </summary>
        private IReadonlyFont FontInfo { get; set; }

        #endregion 属性

        #region 构造函数

        public CharSizeInfo(NumericCharInfo numericCharInfo) : base(numericCharInfo)
        {
            _numericCharInfo = numericCharInfo ?? throw new ArgumentNullException(nameof(numericCharInfo));
            // With UseFontStyle off, the part's own font is used; with it on, the font is looked
            // up by style name in the current project's style library. A missing project, lookup
            // result or own font falls back to the default font, so the resolved font is never
            // null.
            INewFontInfo fontByFontStyleName;
            if (!_numericCharInfo.FontData.FontWithStyle.UseFontStyle)
            {
                fontByFontStyleName = _numericCharInfo.FontData.FontWithStyle.Font ?? new NewFontData(NewFontDto.Default());
            }
            else
            {
                fontByFontStyleName = HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.GetNewFontByFontStyleName(_numericCharInfo.FontData.FontWithStyle.FontStyleName) ?? new NewFontData(NewFontDto.Default());
            }

            // The adapter lets the font be passed as IReadonlyFont to TextUtils.GetTextSize and
            // read for WordSpace and LineSpace.
            FontInfo = new NewFontInfoToEditableFontInfoAdapter(fontByFontStyleName);
            Init();
        }

        private void Init()
        {
            _numericCharInfo.ChildChanged += NumericCharInfoChildChanged;

            _numericCharInfo.FontData.ChildChanged += FontChildChanged;
            // Margins and the character cell come before RefreshMinSize because the minimum size
            // adds both.
            RefreshHorizontalMargin();
            RefreshVerticalMargin();
            RefreshMinCharSize();
            RefreshMinSize();
        }

        private void UnInit()
        {
            _numericCharInfo.FontData.ChildChanged -= FontChildChanged;

            _numericCharInfo.ChildChanged -= NumericCharInfoChildChanged;
        }

        /// <summary>
        /// Unsubscribing stops the shared NumericCharInfo from calling back into this instance
        /// after disposal.
        /// </summary>
        protected override void DisposeCore()
        {
            base.DisposeCore();
            UnInit();
        }

        #endregion 构造函数

        #region 事件处理

        private void FontChildChanged(object sender, ChildChangedEventArgs e)
        {
            // A change of text position affects the margins, and the minimum size is recomputed
            // because it includes them.
            if (e.ChildObject != null && e.ChildObject == _numericCharInfo.FontData.FontPostion)
            {
                RefreshHorizontalMargin();
                RefreshMinSize();
                RefreshVerticalMargin();
                RefreshMinSize();
            }
            // Edits to the part's own font, its advanced settings or their shadow can change glyph
            // size, so the cell is re-measured before the minimum size.
            if(e.ChildObject !=null && (e.ChildObject ==_numericCharInfo.FontData.FontWithStyle?.Font ||
                                        e.ChildObject == _numericCharInfo.FontData.FontWithStyle?.Font?.Advanced ||
                                        e.ChildObject == _numericCharInfo.FontData.FontWithStyle?.Font?.Advanced?.Shadow)
            )
            {
                RefreshMinCharSize();
                RefreshMinSize();
            }

            if (e.ChildObject != null && e.ChildObject == _numericCharInfo.FontData.FontWithStyle)
            {
                // Switching between own font and style font, or choosing another style name,
                // changes which font is measured, so FontInfo is re-resolved exactly as in the
                // constructor before re-measuring.
                if (e.PropertyChangedArgs.PropertyName == NewFontWithFontStyleData.UseFontStyleProperty.Name || e.PropertyChangedArgs.PropertyName == NewFontWithFontStyleData.FontStyleNameProperty.Name)
                {
                    INewFontInfo fontByFontStyleName;
                    if (!_numericCharInfo.FontData.FontWithStyle.UseFontStyle)
                    {
                        fontByFontStyleName = _numericCharInfo.FontData.FontWithStyle.Font ?? new NewFontData(NewFontDto.Default());
                    }
                    else
                    {
                        fontByFontStyleName = HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.GetNewFontByFontStyleName(_numericCharInfo.FontData.FontWithStyle.FontStyleName) ?? new NewFontData(NewFontDto.Default());
                    }

                    FontInfo = new NewFontInfoToEditableFontInfoAdapter(fontByFontStyleName);

                    RefreshMinCharSize();
                    RefreshMinSize();
                }
            }
        }

        private void NumericCharInfoChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.ChildObject != null && e.ChildObject == _numericCharInfo.NormalData)
            {
                if (e.PropertyChangedArgs != null)
                {
                    // An empty PropertyName means "all properties changed". Character size is
                    // recomputed only in the two character modes.
                    if (e.PropertyChangedArgs.PropertyName == string.Empty ||
                        e.PropertyChangedArgs.PropertyName == NumericCharNormalData.OperationAttribProperty.Name ||
                        e.PropertyChangedArgs.PropertyName == NumericCharNormalData.IsPassWordProperty.Name)
                    {
                        if (_numericCharInfo.NormalData.OperationAttrib == OperationAttrib.CharDisplay ||
                            _numericCharInfo.NormalData.OperationAttrib == OperationAttrib.CharInput)
                        {
                            RefreshMinCharSize();
                            RefreshMinSize();
                        }
                    }
                }
            }

            // Toggling the scroll bar or changing its width alters the width that RefreshMinSize
            // adds through GetVerticalScrollbarWith.
            if (e.ChildObject != null && e.ChildObject == _numericCharInfo.CharSettingData.BrowseMode)
            {
                if (e.PropertyChangedArgs.PropertyName == BrowseModeData.UseScrollBarProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == BrowseModeData.ScrollBarWidthProperty.Name)
                {
                    RefreshMinCharSize();
                    RefreshMinSize();
                }
            }

            // Character and row counts only scale the existing cell, so the cell is not
            // re-measured here.
            if (e.ChildObject != null && e.ChildObject == _numericCharInfo.CharSettingData)
            {
                if (e.PropertyChangedArgs != null)
                {
                    if (e.PropertyChangedArgs.PropertyName == string.Empty ||
                        e.PropertyChangedArgs.PropertyName == NumericCharCharSettingData.CharCountProperty.Name ||
                        e.PropertyChangedArgs.PropertyName == NumericCharCharSettingData.TotalRowCountProperty.Name ||
                        e.PropertyChangedArgs.PropertyName == NumericCharCharSettingData.ShowRowCountProperty.Name )
                    {
                        RefreshMinSize();
                    }
                }
            }

        }

        #endregion 事件处理

        #region 刷新

        /// <summary>
        /// In the numeric modes the minimum size is left untouched.
        /// </summary>
        private void RefreshMinSize()
        {
            if (_numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                _numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                return;
            }
            // Spacing is zero without a font. Width is the cells, plus the gaps between them, plus
            // the margin and the scroll bar. For example, 5 characters of width 10, word space 2,
            // horizontal margin 4 and no scroll bar give 5*10 + 4*2 + 4 = 62.
            var wordSpace = FontInfo?.WordSpace ?? default(int);
            var lineSpace = FontInfo?.LineSpace ?? default(int);
            var charCount = _numericCharInfo.CharSettingData.CharCount;
            var showRowCount = _numericCharInfo.CharSettingData.ShowRowCount;

            MinWidth = charCount * MinCharSize.Width + (charCount - 1) * wordSpace + HorizontalMargin +
                       GetVerticalScrollbarWith();
            // Height follows the same pattern over the shown rows: 3 rows of height 20, line space
            // 4 and vertical margin 6 give 60 + 8 + 6 = 74.
            MinHeight = MinCharSize.Height * showRowCount + (showRowCount - 1) * lineSpace + VerticalMargin;
        }

        private void RefreshMinCharSize()
        {
            if (_numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                _numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                return;
            }

            // In password mode only the asterisk glyph is measured; otherwise the cell must fit
            // any printable ASCII character.
            if (_numericCharInfo.NormalData.IsPassWord)
            {
                MinCharSize = TextUtils.GetTextSize("*", FontInfo, false, true);
            }
            else
            {
                MinCharSize = GetAsciiMinSize();
            }
        }

        /// <summary>
        /// Takes the largest width and the largest height separately over printable ASCII from
        /// space to tilde, so the two may come from different characters; the byte loop ends when i
        /// reaches 127.
        /// </summary>
        public Size GetAsciiMinSize()
        {
            var minCharSize = new Size();

            for (byte i = 32; i <= 126; i++)
            {
                var size = TextUtils.GetTextSize(System.Text.Encoding.ASCII.GetString(new[] { i }), FontInfo, true, true);
                if (size.Width > minCharSize.Width)
                {
                    minCharSize.Width = size.Width;
                }

                if (size.Height > minCharSize.Height)
                {
                    minCharSize.Height = size.Height;
                }
            }

            return minCharSize;
        }

        private double GetVerticalScrollbarWith()
        {
            if (_numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                _numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                return 0;
            }
            // The scroll bar counts only when total rows exceed shown rows and it is enabled. For
            // example, 10 total rows, 3 shown and UseScrollBar on add ScrollBarWidth, while 3
            // total rows add nothing.
            if (IsDisplaytVerticalScrollbar())
            {
                return _numericCharInfo.CharSettingData.BrowseMode.ScrollBarWidth;
            }

            return 0;
        }

        private bool IsDisplaytVerticalScrollbar()
        {
            return _numericCharInfo.CharSettingData.TotalRowCount > _numericCharInfo.CharSettingData.ShowRowCount &&
                   _numericCharInfo.CharSettingData.BrowseMode.UseScrollBar;
        }
        #endregion 刷新
    }
}
