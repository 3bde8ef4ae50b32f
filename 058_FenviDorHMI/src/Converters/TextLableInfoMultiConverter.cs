/*
 * Chooses a label's displayed text, based on its text usage type, from a nine-value multi-binding.
 * The text can come from a text library entry looked up by Guid, status and language, or from a
 * per-language tag collection. For string tables, it comes from a database lookup by alarm number
 * or from the abbreviation of a bound address. When a lookup finds nothing, the converter mostly
 * returns UnsetValue, so the binding behaves as if no value was produced.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Torvoto.Core;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.HMI.Converters
{
    public class TextLableInfoMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// values[0] - LangSN
        /// values[1] - TextUsingType
        /// values[2] - GuidID
        /// values[3] - TextInfos
        /// values[4] - StatusID
        /// values[5] - 报警表已经选择的数据库名称
        /// values[6] - 选择的数据类型
        /// values[7] - 报警编号
        /// values[8] - AddressInfo
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] and values[1] are unboxed for every usage type, so both must always be
            // bound to an int and a TextUsingType.
            int LangSN = (int)values[0];
            TextUsingType UsingType = (TextUsingType)values[1];
            if (UsingType == TextUsingType.TextLib)
            {
                Guid TextSN = (Guid)values[2];
                int statusID = (int)values[4];
                // Each step narrows by a match: the item by Guid, then its status whose SN equals
                // values[4], then that status's text for the language. The first match is taken at
                // each step.
                var item = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", TextSN);
                if (item == null) return DependencyProperty.UnsetValue;
                var statusInfo = item.TextStatusInfos.FirstOrDefault(x => x.SN == statusID);
                if (statusInfo == null) return DependencyProperty.UnsetValue;
                var langInfo = statusInfo.LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == LangSN);
                if (langInfo == null) return DependencyProperty.UnsetValue;
                return langInfo.LanguageText;
            }
            else if (UsingType == TextUsingType.Tag)
            {
                LableTextCollection TextInfos = values[3] as LableTextCollection;
                if (TextInfos == null) return DependencyProperty.UnsetValue;
                var languageText = TextInfos.GetItemByKey(LangSN);
                // A missing language here gives an empty string rather than UnsetValue, unlike the
                // text library branch.
                return languageText == null ? string.Empty : languageText.Value;
            }
            else if (UsingType == TextUsingType.StringTable)
            {
                FenviDor.Hmi.Components.Common.VariableType variableType = (FenviDor.Hmi.Components.Common.VariableType)values[6];

                if (variableType == FenviDor.Hmi.Components.Common.VariableType.Constant) //固定
                {
                    string AlarmDataBaseName = values[5] == null ? null : values[5].ToString();
                    int InfoNo;
                    // values[7] is read through ToString, so a number or numeric text both work.
                    // Text that does not parse skips the lookup and ends at UnsetValue.
                    if (int.TryParse(values[7] == null ? null : values[7].ToString(), out InfoNo))
                    {
                        return FenviDor.DAL.StringTableDAL.GetStringTableContentDetail(AlarmDataBaseName, InfoNo, LangSN);
                    }
                }
                else
                {
                    FenviDor.Models.HMI.AddressInfo addressInfo = values[8] as FenviDor.Models.HMI.AddressInfo;
                    return addressInfo == null ? null : addressInfo.Abbreviation;
                }
            }

            return DependencyProperty.UnsetValue;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
