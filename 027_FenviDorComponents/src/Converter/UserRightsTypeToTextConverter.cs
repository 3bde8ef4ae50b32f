/*
 * Turns a UserRightsTypes value into display text for the name column of the user rights list. The
 * text comes from ICSharpCode.Core StringParser, with one resource key each for High, Middle, Low
 * and UserDefined. Any other value throws, and ConvertBack throws, so the binding is one-way.
 */
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using System;
using ICSharpCode.Core;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 用户权限类别值转显示文本（绑定：用户权限列表界面的名称列）
    /// </summary>
    public class UserRightsTypeToTextConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is an unbox cast, so null or another type throws here.
            var user = (UserRightsTypes)value;
            switch (user)
            {
                case UserRightsTypes.High:
                    // StringParser replaces the "${res:...}" tag with the named resource string.
                    return StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsItemCollection.String1}");
                case UserRightsTypes.Middle:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsItemCollection.String2}");
                case UserRightsTypes.Low:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsItemCollection.String3}");
                case UserRightsTypes.UserDefined:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsItemCollection.String4}");
                default:
                    // An undefined UserRightsTypes value throws, with a message saying the user
                    // rights type is invalid, followed by the value.
                    throw new InvalidOperationException("用户权限类别异常:" + user.ToString());
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack throws, so bindings must be one-way.
            throw new NotImplementedException();
        }
    }
}
