/*
 * Keeps a preview string for a numeric or character part in step with that part's settings. The
 * constructor subscribes to the part's ChildChanged event and builds the text once, and later
 * property changes on NormalData or CharSettingData rebuild it through BindValueChanged.
 * BindValueChanged picks a path by OperationAttrib. The numeric modes go through password and
 * data-type formatting, and that text may then be replaced by a scientific-notation pattern. The
 * character modes fill a grid of placeholder characters. Every result is stored in Text, which
 * raises a property-change notification, and DisposeCore removes the event handler again.
 */
using System;
using Csla.Core;
using System.Text;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi;
using Torvoto.Model;

namespace FenviDor.GraphicsDesigner.Binders.Text {
    public class NumericCharTextInfo : DisposableInfo {

        #region 字段和属性
        private string text;
        /// <summary>
        /// The setter raises the notification on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public string Text {
            get { return text; }
            set {
                text = value;
                NotifyOfPropertyChange(() => Text);
            }
        }

        /// <summary>
        /// This is the part being previewed; it is never null after construction, and its
        /// NormalData and CharSettingData are read again on every rebuild.
        /// </summary>
        private readonly NumericCharInfo numericCharInfo;
        #endregion

        #region 构造函数
        /// <summary>
        /// 初始化数值字符文本信息的新实例
        /// </summary>
        /// <param name="numericCharInfo"></param>
        public NumericCharTextInfo(NumericCharInfo numericCharInfo) {
            if (numericCharInfo == null) throw new ArgumentNullException("numericCharInfo");

            this.numericCharInfo = numericCharInfo;
            // The field must be assigned before this call, because the first rebuild reads it
            // straight away.
            NumericCharInfoProgress();
        }
        #endregion

        #region 内部方法

        private void NumericCharInfoProgress() {
            // This subscription is removed only in UnLoadNumericCharInfo, which DisposeCore calls.
            numericCharInfo.ChildChanged += NumericCharInfo_ChildChanged;
            BindValueChanged();
        }

        private void UnLoadNumericCharInfo() {
            numericCharInfo.ChildChanged -= NumericCharInfo_ChildChanged;
        }

        private void NumericCharInfo_ChildChanged(object sender, ChildChangedEventArgs e) {
            // An empty property name is treated as "everything changed". The three blocks are
            // checked independently, so one event can match more than one of them, and
            // BindValueChanged then runs once per match. For example, an empty name on NormalData
            // matches the first two blocks and rebuilds the same text twice.
            if (e.ChildObject != null && e.ChildObject == numericCharInfo.NormalData && e.PropertyChangedArgs != null) {
                if (
                    e.PropertyChangedArgs.PropertyName == string.Empty ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.OperationAttribProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.IsPassWordProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.PasswordDataTypeProperty.Name) {
                    BindValueChanged();
                }
            }
            // These are the value-formatting properties that change the numeric text itself rather
            // than the display mode.
            if (e.ChildObject != null && e.ChildObject == numericCharInfo.NormalData && e.PropertyChangedArgs != null) {
                if (
                    e.PropertyChangedArgs.PropertyName == string.Empty ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.DataTypeProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.IntegerValueProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.DecimalValueProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.IsLeadZeroProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.IsShowPlusProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.IsScientificNotationProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.ScientificMantissaProperty.Name) {
                    BindValueChanged();
                }
            }
            // CharSettingData sizes the placeholder grid that NotifyGenericChange builds for the
            // character modes.
            if (e.ChildObject != null && e.ChildObject == numericCharInfo.CharSettingData && e.PropertyChangedArgs != null) {
                if (
                    e.PropertyChangedArgs.PropertyName == string.Empty ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharCharSettingData.CharCountProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharCharSettingData.TotalRowCountProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharCharSettingData.ShowRowCountProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.IsScientificNotationProperty.Name ||
                    e.PropertyChangedArgs.PropertyName ==
                        NumericCharNormalData.ScientificMantissaProperty.Name) {
                    BindValueChanged();
                }
            }
        }

        private void BindValueChanged() {
            // For any OperationAttrib value other than the four handled cases, Text keeps its
            // previous value.
            switch (numericCharInfo.NormalData.OperationAttrib) {
                case OperationAttrib.NumericDisplay:
                case OperationAttrib.NumericInput:
                    // The base text is set first, and the scientific branch below may overwrite
                    // it.
                    NotifyPasswordChange();
                    // When the part is a password field, or scientific notation is off, the text
                    // already set by NotifyPasswordChange is kept.
                    if (numericCharInfo.NormalData.IsPassWord || !numericCharInfo.NormalData.IsScientificNotation)
                        return;
                    switch (numericCharInfo.NormalData.DataType) {
                        case DataType.BCD16:
                        case DataType.BCD32:
                        case DataType.Hex16:
                        case DataType.Hex32:
                        case DataType.Binary16:
                        case DataType.Binary32:
                            // BCD, hex and binary types keep their plain formatting even when
                            // scientific notation is switched on.
                            return;
                        default:
                            // For example, Int32 with a mantissa of 3 gives "-1.234e+NN".
                            Text = ConvertToCustomScientificNotation(numericCharInfo.NormalData.DataType, numericCharInfo.NormalData.ScientificMantissa);
                            break;
                    }
                    break;
                case OperationAttrib.CharDisplay:
                case OperationAttrib.CharInput:
                    NotifyGenericChange();
                    break;
            }
        }

        /// <summary>
        /// 将NumericCharDataType转换为自定义科学计数表示
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="scientificMantissa"></param>
        /// <returns></returns>
        public string ConvertToCustomScientificNotation(DataType dataType, int scientificMantissa) {
            // The "-" prefix is added only for the signed types listed below; every other type
            // gets no sign character.
            string methodTag = string.Empty;
            string expString = "e+NN";
            string sequence = "1.";
            switch (dataType) {
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Single:
                case DataType.Double:
                case DataType.Int64:
                    methodTag = "-";
                    break;
            }
            string numberSequence = GenerateNumberSequence(scientificMantissa);

            // Tracing two cases: UInt16 with a mantissa of 2 gives "" + "1." + "23" + "e+NN" =
            // "1.23e+NN", and a mantissa of 0 gives "1.0e+NN".
            return methodTag + sequence + numberSequence + expString;
        }

        public string GenerateNumberSequence(int n) {
            string sequence = "";
            // The loop concatenates the digits 2 through n+1, so n=3 gives "234". For n=9 it gives
            // "2345678910", which is ten characters, because 10 adds two.
            for (int i = 2; i <= n + 1; i++) {
                sequence += i.ToString();
            }
            // When n is 0, "0" is returned so that a digit still follows the point. A negative n
            // skips the loop and returns an empty string.
            return n == 0 ? "0" : sequence;
        }

        private string FormatScientificText(string n, double m) {
            double xpoint = Convert.ToDouble(n);
            double klsa = m + Math.Floor(Math.Log10(Math.Abs(xpoint))) + 1;
            return xpoint.ToString("e" + klsa.ToString());
        }

        /// <summary>
        /// 按字符数和显示行数填充占位文本，密码显示为*，否则显示为A
        /// </summary>
        private void NotifyGenericChange() {
            var sb = new StringBuilder();
            // Each shown row gets CharCount characters. With CharCount 3 and ShowRowCount 2, and
            // no password, Text becomes "AAA", a newline, then "AAA". A count of zero or less
            // leaves Text empty.
            for (var j = 0; j < numericCharInfo.CharSettingData.ShowRowCount; j++) {
                for (var i = 0; i < numericCharInfo.CharSettingData.CharCount; i++) {
                    // A line break is appended only after the last character of a row that is not
                    // the final row, so the text never ends with a newline.
                    if (i + 1 == numericCharInfo.CharSettingData.CharCount && j + 1 != numericCharInfo.CharSettingData.ShowRowCount)
                        sb.AppendLine(numericCharInfo.NormalData.IsPassWord ? "*" : "A");
                    else sb.Append(numericCharInfo.NormalData.IsPassWord ? "*" : "A");
                }
            }
            Text = sb.ToString();
        }

        private void NotifyPasswordChange() {
            //密码显示为对应类型
            if (numericCharInfo.NormalData.IsPassWord) {
                // Only UInt16 and UInt32 get fixed masks, of 5 and 10 asterisks. Any other
                // PasswordDataType falls through and formats DataType normally.
                switch (numericCharInfo.NormalData.PasswordDataType) {
                    case DataType.UInt16:
                        Text = "*****";
                        return;
                    case DataType.UInt32:
                        Text = "**********";
                        return;
                }
            }
            // This runs when the part is not a password field, or when its password type has no
            // fixed mask.
            BindTextChange();
        }

        private void BindTextChange() {
            // Bool and Image always show "0", whatever the other formatting flags say.
            switch (numericCharInfo.NormalData.DataType) {
                case DataType.Bool:
                case DataType.Image:
                    Text = "0";
                    return;
                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.BCD16:
                case DataType.BCD32:
                case DataType.UInt64:
                    // Only the unsigned path receives IsShowPlus; the signed call below does not
                    // pass it.
                    Text = NumericTextHelper.GetNumericUnsignedText(numericCharInfo.NormalData.IsLeadZero, numericCharInfo.NormalData.IsShowPlus, numericCharInfo.NormalData.IntegerValue, numericCharInfo.NormalData.DecimalValue);
                    break;
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Float:
                case DataType.Single:
                case DataType.Double:
                case DataType.Int64:
                    Text = NumericTextHelper.GetNumericSignedText(numericCharInfo.NormalData.IsLeadZero, numericCharInfo.NormalData.IntegerValue, numericCharInfo.NormalData.DecimalValue);
                    break;
                case DataType.Binary16:
                case DataType.Binary32:
                    Text = NumericTextHelper.GetNumericBinText(numericCharInfo.NormalData.IsLeadZero, numericCharInfo.NormalData.IntegerValue);
                    break;
                case DataType.Hex16:
                case DataType.Hex32:
                    Text = NumericTextHelper.GetNumericHexText(numericCharInfo.NormalData.IsLeadZero, numericCharInfo.NormalData.IntegerValue);
                    break;
                default:
                    // An unlisted DataType throws here. The exception surfaces from the
                    // constructor or from the ChildChanged handler, depending on which one started
                    // the rebuild.
                    throw new InvalidOperationException("NumericCharDataType数据异常" + numericCharInfo.NormalData.DataType);
            }
        }
        #endregion

        protected override void DisposeCore() {
            base.DisposeCore();
            // Once the instance is disposed, later changes to the part no longer update Text.
            UnLoadNumericCharInfo();
        }
    }
}
