/*
 * Builds a preview string for a numeric character part from its settings and keeps it current. The
 * constructor subscribes to the part's ChildChanged event and computes the text once, and the
 * handler recomputes it when a relevant property of NormalData or CharSettingData changes.
 * UpdateText uses OperationAttrib to choose a character grid (SetPassWordByte), or else stars or a
 * numeric sample from NumericTextHelper, which a scientific-notation placeholder may then
 * overwrite. Each result is stored in Text, whose setter raises a property-change notification for
 * bound views. DisposeCore detaches the handler, so after disposal the text no longer follows the
 * settings.
 */
namespace FenviDor.GraphicsDesigner.Binders.Text
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using Csla.Core;
    using Torvoto.Model;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;

    /// <summary>
    /// 数字字符文本信息.
    /// </summary>
    public class NumericCharTextInfo : DisposableInfo
    {
        /// <summary>
        /// The m_ text.
        /// </summary>
        private string m_Text;

        /// <summary>
        /// The m_ numeric char info.
        /// </summary>
        private readonly NumericCharInfo m_NumericCharInfo;

        #region Properties

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.m_Text;
            }

            set
            {
                this.m_Text = value;
                // Raised on every assignment, even when the value is unchanged; UpdateText can
                // assign Text twice in one pass (the numeric sample, then the scientific
                // placeholder), so listeners may see two notifications.
                NotifyOfPropertyChange(() => this.Text);
            }
        }

        #endregion Properties

        /// <summary>
        /// 初始化 <see cref="NumericCharTextInfo"/> class.
        /// </summary>
        /// <param name="numericCharInfo">
        /// The numeric char info.
        /// </param>
        /// <exception cref="System.ArgumentNullException">numericCharInfo</exception>
        public NumericCharTextInfo(NumericCharInfo numericCharInfo)
        {
            // A null source is rejected before any subscription, since every later step reads
            // NormalData and CharSettingData from it.
            this.m_NumericCharInfo = numericCharInfo ?? throw new ArgumentNullException("numericCharInfo");

            // Subscribes and also computes the initial text, so Text is filled as soon as
            // construction returns; an unsupported DataType therefore throws from the constructor.
            this.RelBindingControlNumericCharInfoEvents();
        }

        /// <summary>
        /// The rel binding control numeric char info events.
        /// </summary>
        private void RelBindingControlNumericCharInfoEvents()
        {
            this.m_NumericCharInfo.ChildChanged += this.NumericCharInfo_ChildChanged;
            // Runs after the subscription so the first text reflects the settings at attach time.
            this.UpdateText();
        }

        /// <summary>
        /// The unrel binding control numeric char info events.
        /// </summary>
        private void UnrelBindingControlNumericCharInfoEvents()
        {
            // Mirrors the subscription made at construction; while it stays attached, the source
            // holds a reference to this instance through its event and keeps rewriting its Text.
            this.m_NumericCharInfo.ChildChanged -= this.NumericCharInfo_ChildChanged;
        }

        /// <summary>
        /// The numeric char info_ child changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void NumericCharInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Only changes reported for the NormalData child count here, and only when
            // property-change details come with the event; other children and notifications
            // without property details are ignored.
            if (e.ChildObject != null
                && e.ChildObject == this.m_NumericCharInfo.NormalData
                && e.PropertyChangedArgs != null)
            {
                var propertyName = e.PropertyChangedArgs.PropertyName;

                // An empty property name means any property may have changed, so it triggers a
                // rebuild; the listed names decide which formatter UpdateText picks and whether
                // masking applies.
                if (propertyName == string.Empty
                    || propertyName == NumericCharNormalData.OperationAttribProperty.Name
                    || propertyName == NumericCharNormalData.IsPassWordProperty.Name
                    || propertyName == NumericCharNormalData.PasswordDataTypeProperty.Name)
                {
                    this.UpdateText();
                }

                // These names affect the sample value or its format. An empty name matches this
                // list as well as the one above, so UpdateText runs twice in that case.
                if (propertyName == string.Empty
                    || propertyName == NumericCharNormalData.DataTypeProperty.Name
                    || propertyName == NumericCharNormalData.IntegerValueProperty.Name
                    || propertyName == NumericCharNormalData.DecimalValueProperty.Name
                    || propertyName == NumericCharNormalData.IsLeadZeroProperty.Name
                    || propertyName == NumericCharNormalData.IsShowPlusProperty.Name
                    || propertyName == NumericCharNormalData.IsScientificNotationProperty.Name
                    || propertyName == NumericCharNormalData.ScientificMantissaProperty.Name)
                {
                    this.UpdateText();
                }
            }

            // Character-grid settings live on CharSettingData; a change there rebuilds the text
            // the same way.
            if (e.ChildObject != null
                && e.ChildObject == this.m_NumericCharInfo.CharSettingData
                && e.PropertyChangedArgs != null)
            {
                var propertyName = e.PropertyChangedArgs.PropertyName;

                // Row and character counts drive the grid built by SetPassWordByte. The last two
                // names are taken from NumericCharNormalData and compared as plain strings against
                // this child's property name.
                if (propertyName == string.Empty
                    || propertyName == NumericCharCharSettingData.CharCountProperty.Name
                    || propertyName == NumericCharCharSettingData.TotalRowCountProperty.Name
                    || propertyName == NumericCharCharSettingData.ShowRowCountProperty.Name
                    || propertyName == NumericCharNormalData.IsScientificNotationProperty.Name
                    || propertyName == NumericCharNormalData.ScientificMantissaProperty.Name)
                {
                    this.UpdateText();
                }
            }
        }

        /// <summary>
        /// The update text.
        /// </summary>
        private void UpdateText()
        {
            // OperationAttrib values not handled below leave Text as it was.
            switch (this.m_NumericCharInfo.NormalData.OperationAttrib)
            {
                case OperationAttrib.ReadWrite:
                case OperationAttrib.ReadOnly:
                    // Sets Text first: stars for a masked Word or UDInt, otherwise the numeric
                    // sample.
                    this.SetPassWordBit();

                    // The scientific placeholder only replaces the text for unmasked values; Byte,
                    // BCD, hex and binary types keep the sample produced above.
                    if (!this.m_NumericCharInfo.NormalData.IsPassWord
                        && this.m_NumericCharInfo.NormalData.IsScientificNotation)
                    {
                        switch (this.m_NumericCharInfo.NormalData.DataType)
                        {
                            case DataType.Byte:
                            case DataType.LongUnsignedBCD:
                            case DataType.Hex:
                            case DataType.LongHex:
                            case DataType.Bin:
                            case DataType.LongBin:
                                break;
                            default:
                                // For Float with a mantissa of 3 this yields "-1.234e+NN".
                                this.Text = this.ConvertToCustomScientificNotation(
                                       this.m_NumericCharInfo.NormalData.DataType,
                                        this.m_NumericCharInfo.NormalData.ScientificMantissa);
                                break;
                        }
                    }

                    break;
                case OperationAttrib.CharReadWrite:
                case OperationAttrib.CharReadOnly:
                    // Character modes ignore DataType and show a grid of placeholder characters.
                    this.SetPassWordByte();
                    break;
            }
        }

        /// <summary>
        /// Converts to custom scientific notation.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="scientificMantissa">The number of decimal places.</param>
        /// <returns>System.String.</returns>
        public string ConvertToCustomScientificNotation(DataType dataType, int scientificMantissa)
        {
            string signSymbol;  // 符号位
            string decimalPart;   // 尾数部分
            string exponentPart;  // 指数部分
                                  // 格式化输出科学计数法
            switch (dataType)
            {
                // Signed types get a leading minus so the preview shows room for a sign; every
                // other type has no sign. Both branches build the same mantissa and exponent.
                case DataType.Int:
                case DataType.DINT:
                case DataType.SInt:
                case DataType.Float:
                case DataType.LInt:
                    signSymbol = "-";
                    decimalPart = "1." + this.GenerateNumberSequence(scientificMantissa);
                    exponentPart = "e+NN";
                    break;
                default:
                    signSymbol = string.Empty;
                    decimalPart = "1." + this.GenerateNumberSequence(scientificMantissa);
                    exponentPart = "e+NN";
                    break;
            }

            // Example: UDInt with a mantissa of 0 gives "1.0e+NN", since GenerateNumberSequence
            // returns "0" for zero.
            return signSymbol + decimalPart + exponentPart;
        }

        /// <summary>
        /// Generates the number sequence.
        /// </summary>
        /// <param name="n">The n.</param>
        /// <returns>System.String.</returns>
        public string GenerateNumberSequence(int n)
        {
            // Zero is special-cased so the mantissa never ends right after the decimal point.
            if (n == 0)
            {
                return "0";
            }

            var result = "";

            var i = 2;

            // Appends consecutive integers from 2 up to n+1, so n=4 gives "2345". From n=9 on,
            // two-digit numbers are appended and the result is longer than n characters (n=9 gives
            // "2345678910"); a negative n yields an empty string.
            while (i <= n + 1)
            {
                result += i.ToString();
                i++;
            }
            return result;
        }

        /// <summary>
        /// The set pass word.
        /// </summary>
        private void SetPassWordByte()
        {
            var text = new StringBuilder { };

            // Builds ShowRowCount rows of CharCount characters each; a zero in either count gives
            // an empty string.
            for (var row = 0; row < this.m_NumericCharInfo.CharSettingData.ShowRowCount; row++)
            {
                for (var i = 0; i < this.m_NumericCharInfo.CharSettingData.CharCount; i++)
                {
                    // Each character is appended plainly except the last one of a row that is not
                    // the final row, which is followed by a line break. Example: 2 rows of 3
                    // characters gives "AAA", a newline, then "AAA", with no trailing newline.
                    if ((i + 1) != this.m_NumericCharInfo.CharSettingData.CharCount
                        || (row + 1) == this.m_NumericCharInfo.CharSettingData.ShowRowCount)
                    {
                        text.Append(
                            this.m_NumericCharInfo.NormalData.IsPassWord
                                ? "*"
                                : "A");
                    }
                    else
                    {
                        // AppendLine adds Environment.NewLine after the character.
                        text.AppendLine(
                            this.m_NumericCharInfo.NormalData.IsPassWord
                                ? "*"
                                : "A");
                    }
                }
            }
            this.Text = text.ToString();
        }

        /// <summary>
        /// The set pass word bit.
        /// </summary>
        private void SetPassWordBit()
        {
            // Only Word and UDInt passwords get a fixed mask, of 5 and 10 stars; a password with
            // any other PasswordDataType falls back to the unmasked numeric sample.
            if (this.m_NumericCharInfo.NormalData.IsPassWord)
            {
                switch (this.m_NumericCharInfo.NormalData.PasswordDataType)
                {
                    case DataType.Word:
                        this.Text = "*****";
                        break;
                    case DataType.UDInt:
                        this.Text = "**********";
                        break;
                    default:
                        this.SetReadOnlyAndReadWrite();
                        break;
                }
            }
            else
            {
                this.SetReadOnlyAndReadWrite();
            }
        }

        /// <summary>
        /// The set read only and read write.
        /// </summary>
        private void SetReadOnlyAndReadWrite()
        {
            var type = this.m_NumericCharInfo.NormalData.DataType;
            switch (type)
            {
                case DataType.Int:
                case DataType.DINT:
                case DataType.SInt:
                case DataType.Float:
                case DataType.LInt:
                    // Signed types pass no IsShowPlus flag; the unsigned branch below does.
                    this.Text = NumericTextHelper.GetNumericSignedText(
                        this.m_NumericCharInfo.NormalData.IsLeadZero,
                        this.m_NumericCharInfo.NormalData.IntegerValue,
                        this.m_NumericCharInfo.NormalData.DecimalValue);
                    break;
                case DataType.Word:
                case DataType.UDInt:
                case DataType.Byte:
                case DataType.LongUnsignedBCD:
                case DataType.ULInt:
                    this.Text = NumericTextHelper.GetNumericUnsignedText(
                        this.m_NumericCharInfo.NormalData.IsLeadZero,
                        this.m_NumericCharInfo.NormalData.IsShowPlus,
                        this.m_NumericCharInfo.NormalData.IntegerValue,
                        this.m_NumericCharInfo.NormalData.DecimalValue);
                    break;
                case DataType.Hex:
                case DataType.LongHex:
                    // Hex and binary samples use only the integer digit count; DecimalValue is not
                    // passed.
                    this.Text = NumericTextHelper.GetNumericHexText(
                        this.m_NumericCharInfo.NormalData.IsLeadZero,
                        this.m_NumericCharInfo.NormalData.IntegerValue);
                    break;
                case DataType.Bit:
                case DataType.Bool:
                    // Bit and Bool show a single fixed digit regardless of the digit settings.
                    this.Text = "0";
                    break;
                case DataType.Bin:
                case DataType.LongBin:
                    this.Text = NumericTextHelper.GetNumericBinText(
                        this.m_NumericCharInfo.NormalData.IsLeadZero,
                        this.m_NumericCharInfo.NormalData.IntegerValue);
                    break;
                default:
                    // Any other DataType throws; since UpdateText runs from the constructor and
                    // from the ChildChanged handler, the exception surfaces in those callers.
                    throw new InvalidOperationException(
                        "NumericCharDataType数据异常" + this.m_NumericCharInfo.NormalData.DataType);
            }
        }

        /// <summary>
        /// Calls the base cleanup first, then detaches from the source's ChildChanged event.
        /// </summary>
        protected override void DisposeCore()
        {
            base.DisposeCore();
            this.UnrelBindingControlNumericCharInfoEvents();
        }
    }
}
