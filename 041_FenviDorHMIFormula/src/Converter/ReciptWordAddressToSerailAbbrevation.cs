/*
 * Builds a status message for a recipe word address from a numeric code passed as the converter
 * parameter. Codes 1 to 9 each select a localized text resolved through StringParser, and the
 * address abbreviation is then placed into that text with string.Format.
 */
using System;
using System.Globalization;

using FenviDor.Hmi.Components.Converters;
using FenviDor.Models.HMI;
using Torvoto.Obdetor.Commons.Windows.Converters;
using ICSharpCode.Core;

namespace FenviDor.HMI.Formula.Converter
{
    /// <summary>
    /// 模板字库 -->  转换 缩写
    /// </summary>
    public class ReciptWordAddressToSerailAbbrevation : ValueConverter<WordAddressToSerailAbbrevation>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var wordAddress = value as AddressInfo;
            // A missing, empty or unabbreviated address yields an empty string before the
            // parameter is read.
            if (wordAddress == null || wordAddress.IsEmpty || wordAddress.Abbreviation == "")
            {
                return string.Empty;
            }
            // The parameter must be non-null unsigned-integer text; uint.Parse throws on anything
            // else, such as a negative number.
            uint result = uint.Parse(parameter.ToString());
            string content = string.Empty;
            // Codes outside 1 to 9 match no case and leave content empty, so the result is an
            // empty string.
            switch (result)
            {
                case 1:
                    //已成功发出命令.已经收到oo
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.Formula.General.Properties.Command.Executed.Successfully}");
                    break;
                case 2:
                    //所选记录不存在
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.Formula.General.Properties.The.Selected.Record.Does.Not.Exist}");
                    break;
                case 3:
                    //未知指令,点击指令oo
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.Formula.General.Properties.Unknown.Command}");
                    break;
                case 4:
                    //记录数达到上限.请气压来模式设置"允许添加配方记录"为允许添加记录oo
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.Formula.General.Properties.Record.reaches.upper.limit}");
                    break;
                case 5:
                    //其他指令正在执行.如果要执行指令请重新点击指令oo
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.Formula.Command.Other.commands.being.executed}");
                    break;
                case 6:
                    //下载失败.校验出错，指令oo
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.Formula.General.Properties.Download.Failed}");
                    break;
                case 7:
                    //★:上载失败.校验出错，指令oo
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.General.Properties.Formula.Upload.Failed}");
                    break;
                case 8:
                    //指令未成功执行.点击指令oo
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.Formula.General.Properties.Command.Not.Executed.Successfully}");
                    break;
                case 9:
                    //★:未保存；已修改：点击指令oo0:未修改
                    content = StringParser.Parse("${res:FenviDor.HMI.Recipe.Formula.General.Properties.Unsaved}");
                    break;

            }
            // The abbreviation fills the {0} placeholder if the resource text has one; a text with
            // a higher index such as {1} makes string.Format throw a FormatException.
            return string.Format(content,wordAddress.Abbreviation);
        }
    }
}
