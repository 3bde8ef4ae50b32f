/*
 * Picks, for a multi-binding, the entry of a language text collection whose LanguageSN matches the
 * Id of the selected language item. The class is a markup extension through its ValueConverter
 * base. ProvideValue hands back the inherited Instance, so XAML uses that object rather than the
 * one the markup created. Only the one-way MultiConvert path is supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 语言SN转换语言文本信息
    /// </summary>
    public class LanguageSnToLanguageTextConverter : ValueConverter<LanguageSnToLanguageTextConverter>
    {
        #region Ctor

        /// <summary>
        /// 语言SN转换语言文本信息
        /// </summary>
        public LanguageSnToLanguageTextConverter()
        {
        }

        #endregion

        #region Implemented Interfaces

        #region ValueConverter<LanguageSnToLanguageTextConverter>

        /// <summary>
        /// 当在派生类中实现时，返回标记该扩展的对象的值。
        /// </summary>
        /// <param name="serviceProvider">可为标记扩展提供服务的服务提供程序帮助程序。</param>
        /// <returns>添加到目标属性属性上的对象值（），目标属性在标记扩展元素属性上设置。</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }

        /// <summary>
        /// 当在派生类中重写时，使用指定的绑定引擎参数将绑定源值转换为绑定目标值。
        /// </summary>
        /// 
        /// <returns>
        /// 转换后的值。 如果该方法返回 null，则会使用有效的 null 值。
        /// </returns>
        /// <param name="values">绑定源的值生成的数组。</param>
        /// <param name="targetType">绑定目标属性的类型。</param>
        /// <param name="parameter">要使用的转换器参数。</param>
        /// <param name="culture">要在转换器中使用的区域性。</param>
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values returns Binding.DoNothing, which leaves the target at its
            // current value instead of resetting it.
            if (values.Length < 2)
                return Binding.DoNothing;

            // A null or wrong type in either slot gives UnsetValue, so the binding falls back to
            // its fallback or default value.
            var languageTextInfos = values[0] as LanguageTextInfoCollection;
            if (languageTextInfos == null)
                return DependencyProperty.UnsetValue;

            var language = values[1] as ISelectedLanguageItem;
            if (language == null)
                return DependencyProperty.UnsetValue;

            // Returns the first match, or null when no entry carries that id; if LanguageSN values
            // are duplicated, the later entries are never reached.
            return languageTextInfos.FirstOrDefault((t) => t.LanguageSN == language.Id);
        }

        /// <summary>
        /// 当在派生类中重写时，使用指定的绑定引擎参数将绑定目标值转换为绑定源值。
        /// </summary>
        /// 
        /// <returns>
        /// 转换后的值。 如果该方法返回 null，则会使用有效的 null 值。
        /// </returns>
        /// <param name="value">来自绑定目标的值。</param>
        /// <param name="targetTypes">绑定源支持的类型数组。 您必须对传用的绑定源支持的类型数量和顺序进行检查。 </param>
        /// <param name="parameter">要使用的转换器参数。</param>
        /// <param name="culture">要在转换器中使用的区域性。</param>
        /// <exception cref="T:System.NotSupportedException">无法转换</exception>
        public override object[] MultiConvertBack(object value, Type[] targetTypes, object parameter,
                                                  CultureInfo culture)
        {
            // Target edits cannot be written back, so a two-way binding throws here.
            throw new NotSupportedException();
        }

        #endregion

        #endregion
    }
}
