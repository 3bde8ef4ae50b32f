/*
 * Turns a bound HMI ID into that HMI's name by searching the shared HMI configuration collection.
 * It returns null when no configuration matches. Through ProvideValue it can also be used directly
 * in XAML as a markup extension.
 */
using System;
using System.Globalization;
using System.Linq;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.HMI.HMISetting.Converter
{
    public class GetHmiNameFromIdConverter : ValueConverter<GetHmiNameFromIdConverter>
    {
        #region Overrides of ValueConverter<GetHmiNameFromIdConverter>

        /// <summary>
        /// 根据提供的值变换
        /// </summary>
        /// <param name="value">将转变值的类型传给变换器 <see cref="T:System.Type"/>.</param><param name="targetType">转换结果类</param><param name="parameter">额外提供的参数 (not used）</param><param name="culture"></param>
        /// <returns>
        /// 转换后的值
        /// </returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// The raw bound value is passed to ID.Equals with no conversion, so a match depends on
			// that Equals accepting the value as given.
			var hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(x=>x.ID.Equals(value));
			if (hmiConfig == null)
			{
				return null;
			}
			return hmiConfig.Name;
        }

		/// <summary>
		/// 当从派生类实现时，返回此扩展的对象值。
		/// </summary>
		/// <param name="serviceProvider">可为标记扩展提供服务的对象。</param><filterpriority>2</filterpriority>
		/// <returns>
		/// 此标记扩展的值。
		/// </returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Gives back the base class's Instance, so each markup use gets that one object and
			// not a new converter.
			return Instance;
		}
		#endregion
	}
}
