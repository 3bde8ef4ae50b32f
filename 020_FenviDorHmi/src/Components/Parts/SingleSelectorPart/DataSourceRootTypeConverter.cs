/*
 * Turns a DataSourceRootType value into display text by passing a fixed ${res:...} key for that
 * member to StringParser.Parse and returning whatever it yields. Only eight members have a case;
 * any other value throws ArgumentOutOfRangeException. Only ConvertTo is overridden, so every other
 * TypeConverter method keeps the base behaviour.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    public class DataSourceRootTypeConverter:TypeConverter
    {
        public override object ConvertTo( ITypeDescriptorContext context,  CultureInfo culture,  object value,  Type destinationType)
        {
            // The unboxing cast requires value to hold a DataSourceRootType: a null value throws
            // NullReferenceException, and a value of a different type can throw
            // InvalidCastException. The context, culture and destinationType arguments play no
            // part in the result.
            switch ((DataSourceRootType) value)
            {
                case DataSourceRootType.ComponentSetting:
                    return  StringParser.Parse("${res:元件设定}");
                case DataSourceRootType.UserName:
                    return  StringParser.Parse("${res:FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.UserName}");
                case DataSourceRootType.UserPurview:
                    return  StringParser.Parse("${res:用户权限}");
                case DataSourceRootType.LanguageSetting:
                    return StringParser.Parse("${res:语种设置}");
                case DataSourceRootType.ProjectAddress:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.ProjectAddress}");
                case DataSourceRootType.SamplingHistory:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.SamplingHistory}");
                case DataSourceRootType.AlertAndEventTime:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.AlarmAndEventTime}");
                case DataSourceRootType.RecipeGroupName:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.Recipe.RecipeGroupName}");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
