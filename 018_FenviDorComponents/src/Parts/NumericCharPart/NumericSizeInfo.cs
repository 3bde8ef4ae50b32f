/*
 * Computes the minimum width and height needed to show a numeric value in the part's font. The
 * font is either the part's own font or a named style from the current project's font style
 * library, with a default font as fallback, and it is wrapped for measurement. Sizing runs in
 * three steps. RefreshMinNumSize measures the widest and tallest glyph for the data type into
 * MaxNumSize. RefreshMinNumericSize turns that into MinWidth and MinHeight from digit counts,
 * sign, decimal point, word spacing and margins. In password mode, RefreshPassWordSize measures a
 * row of asterisks instead. Change handlers on the part and its font data rerun only the steps
 * each change affects.
 */
using System;
using System.Globalization;
using System.Windows;

using Csla.Core;
using Torvoto.Model;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    ///     数值部件尺寸信息.
    /// </summary>
    public class NumericSizeInfo : NumericCharSizeInfo
    {
        #region Fields

        /// <summary>
        /// A separate reference from the base class's private one; this class reads the part's font
        /// data and normal data through it.
        /// </summary>
        private readonly NumericCharInfo _numericCharInfo;

        #endregion
        #region Properties
        /// <summary>
        ///     最大数尺寸.
        /// </summary>
        private Size MaxNumSize { get; set; }

        /// <summary>
        /// The font used for measurement. It is replaced when the style choice changes and is never
        /// null after construction, because every branch falls back to a default font.
        /// </summary>
        private IReadonlyFont FontInfo { get; set; }
        #endregion
        #region Constructors

        /// <summary>
        ///     初始化 <see cref="NumericSizeInfo" /> 的新实例.
        /// </summary>
        /// <param name="numericCharInfo"> 数据显示部件信息. </param>
        public NumericSizeInfo(NumericCharInfo numericCharInfo) : base(numericCharInfo)
        {
            this._numericCharInfo = numericCharInfo ?? throw new ArgumentNullException(nameof(numericCharInfo));
            INewFontInfo newFont;
            // Without a font style, the part's own font is used, and a null font falls back to the
            // default font data.
            if (!this._numericCharInfo.FontData.FontWithStyle.UseFontStyle)
            {
                INewFontInfo font = this._numericCharInfo.FontData.FontWithStyle.Font ?? new NewFontData(FenviDor.Font.NewFontDto.Default());
                newFont = font;
                
            }
            else
            {
                // With a font style, the font comes from the current project's style library. A
                // null result, for example when no project is open, falls back to the default.
                newFont = HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.GetNewFontByFontStyleName(this._numericCharInfo.FontData.FontWithStyle.FontStyleName);
                if (newFont is null)
                {
                    newFont = new NewFontData(FenviDor.Font.NewFontDto.Default());
                }
            }

            // The adapter is what every TextUtils measurement call receives.
            FontInfo = new NewFontInfoToEditableFontInfoAdapter(newFont);

            this.Init();
        }
        private void Init()
        {
            // Subscriptions are made before the first computation, and UnInit removes them in
            // DisposeCore.
            this._numericCharInfo.ChildChanged += this.NumericCharInfoChildChanged;
            this._numericCharInfo.FontData.ChildChanged += FontChildChanged;

            // Margins come first because both size refreshes add them. MaxNumSize must be measured
            // before RefreshMinNumericSize, which reads it. Password sizing runs last; when
            // IsPassWord is set it is the only step that writes MinWidth and MinHeight, since the
            // other two return early.
            this.RefreshVerticalMargin();
            this.RefreshHorizontalMargin();
            this.RefreshMinNumSize();
            this.RefreshMinNumericSize();
            this.RefreshPassWordSize();
        }

        private void UnInit()
        {
            this._numericCharInfo.FontData.ChildChanged -= FontChildChanged;
            this._numericCharInfo.ChildChanged -= this.NumericCharInfoChildChanged;
        }

        protected override void DisposeCore()
        {
            base.DisposeCore();
            this.UnInit();
        }

        /// <summary>
        /// Three independent checks run on the changed child. A position change refreshes the
        /// margins and the sizes that use them. A change to the font, its Advanced settings or
        /// their Shadow remeasures glyphs. A change to UseFontStyle or FontStyleName resolves the
        /// font again exactly as the constructor does.
        /// </summary>
        private void FontChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.ChildObject != null)
            {
                // Compared by reference with the current FontPostion object, so only events from
                // that instance match.
                if (ReferenceEquals(e.ChildObject, this._numericCharInfo.FontData.FontPostion))
                {
                    RefreshHorizontalMargin();
                    RefreshPassWordSize();//因为密码是*号,需要根据中英文间距，是否加粗什么的改
                    RefreshMinNumericSize();
                    RefreshVerticalMargin();
                    RefreshPassWordSize();
                    RefreshMinNumericSize();
                }
            }
            if (e.ChildObject != null)
            {
                if (ReferenceEquals(e.ChildObject, this._numericCharInfo.FontData.FontWithStyle?.Font) ||
                    ReferenceEquals(e.ChildObject, this._numericCharInfo.FontData.FontWithStyle?.Font?.Advanced)||
                    ReferenceEquals(e.ChildObject, this._numericCharInfo.FontData.FontWithStyle?.Font?.Advanced?.Shadow))
                {
                    RefreshPassWordSize();
                    RefreshMinNumSize();
                    RefreshMinNumericSize();
                }
            }
            if (e.ChildObject != null)
            {
                // Matched by property name, regardless of which child raised the event.
                if (e.PropertyChangedArgs.PropertyName == NewFontWithFontStyleData.UseFontStyleProperty.Name || e.PropertyChangedArgs.PropertyName == NewFontWithFontStyleData.FontStyleNameProperty.Name)
                {
                    INewFontInfo newFont;
                    if (!this._numericCharInfo.FontData.FontWithStyle.UseFontStyle)
                    {
                        INewFontInfo font = this._numericCharInfo.FontData.FontWithStyle.Font ?? new NewFontData(FenviDor.Font.NewFontDto.Default());
                        newFont = font;

                    }
                    else
                    {
                        newFont = HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.GetNewFontByFontStyleName(this._numericCharInfo.FontData.FontWithStyle.FontStyleName);
                        if (newFont is null)
                        {
                            newFont = new NewFontData(FenviDor.Font.NewFontDto.Default());
                        }
                    }

                    // The new font must be in place before the refreshes below, because they all
                    // measure with FontInfo.
                    FontInfo = new NewFontInfoToEditableFontInfoAdapter(newFont);
                    RefreshPassWordSize();
                    RefreshMinNumSize();
                    RefreshMinNumericSize();
                }
            }

        }
        /// <summary>
        /// All three blocks react only to changes on NormalData, and an empty property name
        /// triggers every matching refresh.
        /// </summary>
        private void NumericCharInfoChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.ChildObject != null
                && ReferenceEquals(e.ChildObject, this._numericCharInfo.NormalData)
                && e.PropertyChangedArgs != null)
            {
                // Operation type, password flag and password data type can switch between mask
                // sizing and digit sizing. So all three steps rerun, but only while the part is
                // numeric.
                if (e.PropertyChangedArgs.PropertyName == string.Empty
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData.OperationAttribProperty.Name
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData.IsPassWordProperty.Name
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData.PasswordDataTypeProperty.Name)
                {
                    if (this._numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                        this._numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericInput)
                    {
                        this.RefreshPassWordSize();//因为密码是*号,需要根据中英文间距，是否加粗什么的改
                        this.RefreshMinNumSize();
                        this.RefreshMinNumericSize();
                    }
                }
            }

            if (e.ChildObject != null
                && ReferenceEquals(e.ChildObject, this._numericCharInfo.NormalData)
                && e.PropertyChangedArgs != null)
            {
                // These settings do not change the set of measured glyphs, so only
                // RefreshMinNumericSize runs and MaxNumSize is reused.
                if (e.PropertyChangedArgs.PropertyName == string.Empty
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSettingData.IntegerValueProperty.Name
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSettingData.DecimalValueProperty.Name
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSettingData.IsLeadZeroProperty.Name
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSettingData.IsShowPlusProperty.Name
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData.IsScientificNotationProperty.Name
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData.ScientificMantissaProperty.Name)
                {
                    this.RefreshMinNumericSize();

                }
            }
            if (e.ChildObject != null
                && ReferenceEquals(e.ChildObject, this._numericCharInfo.NormalData)
                && e.PropertyChangedArgs != null)
            {
                // A data type change can switch between the decimal, hexadecimal and binary glyph
                // sets, so MaxNumSize is remeasured before the layout is recomputed.
                if (e.PropertyChangedArgs.PropertyName == string.Empty
                    || e.PropertyChangedArgs.PropertyName == Hmi.Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSettingData.DataTypeProperty.Name)
                {
                    this.RefreshMinNumSize();
                    this.RefreshMinNumericSize();
                }
            }
        }

        #endregion
        #region Private Methods
        /// <summary>
        ///     刷新最小数显示量尺寸.
        /// </summary>
        private void RefreshMinNumSize()
        {
            // Nothing happens in character modes. In password mode glyph measurement is skipped,
            // because the mask is measured separately.
            if (this._numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                this._numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                if (this._numericCharInfo.NormalData.IsPassWord)
                {
                    return;
                }

                // Decimal, BCD and floating-point types measure digits 0 to 9, hexadecimal adds A
                // to F, and binary uses 0 and 1. Any unlisted data type throws.
                switch (this._numericCharInfo.NormalData.DataType)
                {
                    case DataType.Int16:
                    case DataType.UInt16:
                    case DataType.Int32:
                    case DataType.UInt32:
                    case DataType.Int64:
                    case DataType.UInt64:
                    case DataType.Float:
                    case DataType.Single:
                    case DataType.Double:
                    case DataType.BCD16:
                    case DataType.BCD32:
                        this.GetSignedNumMaxSize();
                        break;
                    case DataType.Hex16:
                    case DataType.Hex32:
                        this.GetHexMaxSize();
                        break;
                    case DataType.Binary16:
                    case DataType.Binary32:
                        this.GetBinMaxSize();
                        break;
                    default:
                        throw new InvalidOperationException("NumericCharDataType数据异常" + this._numericCharInfo.NormalData.DataType);
                }
            }
        }
        /// <summary>
        /// Width of a plus sign, used when the layout reserves room for a sign.
        /// </summary>
        private Size GetSignSize()
        {
            return TextUtils.GetTextSize("+", this.FontInfo,false,true);
        }
        private Size GetDotSize()
        {
            return TextUtils.GetTextSize(".", this.FontInfo,false, true);
        }
        /// <summary>
        ///     获取十进制时最大数显示量尺寸.
        /// </summary>
        private void GetSignedNumMaxSize()
        {
            // Width and height are maxima taken independently, so they can come from different
            // digits. Starting from an empty Size keeps both at least 0.
            Size maxSize = new Size();
            for (int index = 0; index < 10; ++index)
            {
                Size numSize = TextUtils.GetTextSize(index.ToString(CultureInfo.InvariantCulture), this.FontInfo,false, true);
                if (numSize.Width > maxSize.Width)
                {
                    maxSize.Width = numSize.Width;
                }

                if (numSize.Height > maxSize.Height)
                {
                    maxSize.Height = numSize.Height;
                }
            }
            this.MaxNumSize = maxSize;
        }

        /// <summary>
        ///     获取二进制时最大数显示量尺寸.
        /// </summary>
        private void GetBinMaxSize()
        {
            Size maxSize = new Size();
            foreach (string text in new string[]{"0", "1" })
            {
                Size numSize = TextUtils.GetTextSize(text, this.FontInfo, false, true);
                if (numSize.Width > maxSize.Width)
                {
                    maxSize.Width = numSize.Width;
                }

                if (numSize.Height > maxSize.Height)
                {
                    maxSize.Height = numSize.Height;
                }
            }
            this.MaxNumSize = maxSize;
        }

        /// <summary>
        ///     获取十六进制时最大数显示量尺寸.
        /// </summary>
        private void GetHexMaxSize()
        {
            // Together with the digits, these cover every character a hexadecimal value can show.
            string[] hexCapitals = new string[] { "A", "B", "C", "D", "E", "F" };
            Size maxSize = new Size();
            for (int index = 0; index < 10; ++index)
            {
                Size numSize = TextUtils.GetTextSize(index.ToString(CultureInfo.InvariantCulture), this.FontInfo,false, true);
                if (numSize.Width > maxSize.Width)
                {
                    maxSize.Width = numSize.Width;
                }

                if (numSize.Height > maxSize.Height)
                {
                    maxSize.Height = numSize.Height;
                }
            }
            foreach (var text in hexCapitals)
            {
                Size numSize = TextUtils.GetTextSize(text, this.FontInfo,false, true);
                if (numSize.Width > maxSize.Width)
                {
                    maxSize.Width = numSize.Width;
                }

                if (numSize.Height > maxSize.Height)
                {
                    maxSize.Height = numSize.Height;
                }
            }
            this.MaxNumSize = maxSize;
        }
        /// <summary>
        ///     刷新最小数字离散量尺寸.
        /// </summary>
        private void RefreshMinNumericSize()
        {
            // Signed and floating-point types reserve room for a sign and decimals. Unsigned and
            // BCD types keep decimals but no sign. Hexadecimal and binary get neither.
            if (this._numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                this._numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                if (this._numericCharInfo.NormalData.IsPassWord)
                {
                    return;
                }

                switch (this._numericCharInfo.NormalData.DataType)
                {
                    case DataType.Int16:
                    case DataType.Int32:
                    case DataType.Int64:
                    case DataType.Float:
                    case DataType.Single:
                    case DataType.Double:
                        this.RefreshMinSize(true, true, this._numericCharInfo.NormalData.IsScientificNotation, this._numericCharInfo.NormalData.ScientificMantissa);
                        break;
                    case DataType.UInt16:
                    case DataType.UInt32:
                    case DataType.UInt64:
                    case DataType.BCD16:
                    case DataType.BCD32:
                        this.RefreshMinSize(true, false, this._numericCharInfo.NormalData.IsScientificNotation, this._numericCharInfo.NormalData.ScientificMantissa);
                        break;
                    case DataType.Hex16:
                    case DataType.Hex32:
                    case DataType.Binary16:
                    case DataType.Binary32:
                        this.RefreshMinSize(false, false, this._numericCharInfo.NormalData.IsScientificNotation, this._numericCharInfo.NormalData.ScientificMantissa);
                        break;
                    default:
                        throw new InvalidOperationException("NumericCharDataType数据异常" + this._numericCharInfo.NormalData.DataType);
                }
            }
        }
        /// <summary>
        /// Worked example: digit width 10, word space 2, IntegerValue 3, DecimalValue 2, sign width
        /// 6, dot width 4 and margin 5, with withPlus set, gives (3+2)*10 + 6 + 4 + (5-1)*2 + 5 =
        /// 73. An IntegerValue of 0 counts as one digit, and decimals count only when withDecimal
        /// is set.
        /// </summary>
        private void RefreshMinSize(bool withDecimal, bool withPlus, bool isScientificNotation, int scientificMantissa)
        {
            double width = this.MaxNumSize.Width;
            // A null FontInfo gives 0 spacing. Spacing sits between digits, so there is one gap
            // fewer than there are digits.
            int wordSpace = this.FontInfo?.WordSpace ?? default;
            int intAmount = this._numericCharInfo.NormalData.IntegerValue == 0
                ? 1
                : this._numericCharInfo.NormalData.IntegerValue;
            // Convert.ToByte throws an OverflowException for a DecimalValue outside 0 to 255.
            byte decAmount = withDecimal ? Convert.ToByte(this._numericCharInfo.NormalData.DecimalValue) : (byte)0;


            this.MinWidth = (intAmount + decAmount) * width + (withPlus ? this.GetSignSize().Width : 0) +
                                (decAmount > 0 ? this.GetDotSize().Width : 0) + ((intAmount + decAmount) - 1) * wordSpace + this.HorizontalMargin;
            // Height ignores the sign and the dot and uses only the tallest measured glyph.
            this.MinHeight = this.MaxNumSize.Height + this.VerticalMargin;

            // Scientific notation replaces the width with one sized to a sample string. BCD,
            // hexadecimal and binary types keep the plain width computed above.
            if (isScientificNotation)
            {
                switch (this._numericCharInfo.NormalData.DataType)
                {
                    case DataType.BCD16:
                    case DataType.BCD32:
                    case DataType.Hex16:
                    case DataType.Hex32:
                    case DataType.Binary16:
                    case DataType.Binary32:
                        return;
                    default:
                        string scientificStr = ConvertToCustomScientificNotation(this._numericCharInfo.NormalData.DataType, scientificMantissa);

                        // For example, Int32 with mantissa 3 gives "-1.234e+NN", which has 10
                        // characters. The width then becomes 10 digit widths, plus the sign and
                        // dot widths, plus 10 word spaces, plus the margin.
                        this.MinWidth = (scientificStr.Length) * width + (withPlus ? this.GetSignSize().Width : 0) +
                                            this.GetDotSize().Width + ((scientificStr.Length) * wordSpace) + this.HorizontalMargin;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the sample string used for the width: a minus sign for signed and floating-point
        /// types, then "1.", then the mantissa digits, then the fixed exponent placeholder "e+NN".
        /// </summary>
        public string ConvertToCustomScientificNotation(DataType dataType, int scientificMantissa)
        {
            string prefix = string.Empty;
            string suffix = "e+NN";
            string result = "1.";
            switch (dataType)
            {
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Int64:
                case DataType.Float:
                case DataType.Single:
                case DataType.Double:
                    prefix = "-";
                    break;
                default:
                    break;
            }

            result += GenerateNumberSequence(scientificMantissa);
            return prefix + result + suffix;
        }

        /// <summary>
        /// Joins the numbers 2 through n+1. So n=3 gives "234", and n=9 gives "2345678910", which
        /// is ten characters because "10" has two. n=0 gives "0", and a negative n gives an empty
        /// string.
        /// </summary>
        public string GenerateNumberSequence(int n)
        {
            if (n == 0)
            {
                return "0";
            }

            string result = "";
            for (int i = 2; i <= n + 1; i++)
            {
                result += i.ToString();
            }
            return result;
        }
        /// <summary>
        /// Acts only in numeric password mode; otherwise it changes nothing and leaves digit sizing
        /// in charge.
        /// </summary>
        private void RefreshPassWordSize()
        {
            if (this._numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                this._numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                if (this._numericCharInfo.NormalData.IsPassWord)
                {
                    // The mask length depends on the password data type: 5 stars for UInt16 and 10
                    // for UInt32. Any other type throws.
                    switch (this._numericCharInfo.NormalData.PasswordDataType)
                    {
                        case DataType.UInt16:
                            {
                                this.RefreshMinSize("*****");
                                break;
                            }
                        case DataType.UInt32:
                            {
                                this.RefreshMinSize("**********");
                                break;
                            }
                        default:
                            throw new InvalidOperationException("密码选中时数据异常" + this._numericCharInfo.NormalData.DataType);
                    }
                }
            }
        }
        /// <summary>
        /// Sizes the part to the given literal text plus margins. A null FontInfo gives 0 by 0.
        /// </summary>
        private void RefreshMinSize(string text)
        {
            if (this.FontInfo is null)
            {
                this.MinWidth = 0;
                this.MinHeight = 0;
                return;
            }
            Size size = TextUtils.GetTextSize(text, this.FontInfo, false, true);
            this.MinWidth = size.Width + this.HorizontalMargin;
            this.MinHeight = size.Height + this.VerticalMargin;
        }
        #endregion
    }
}
