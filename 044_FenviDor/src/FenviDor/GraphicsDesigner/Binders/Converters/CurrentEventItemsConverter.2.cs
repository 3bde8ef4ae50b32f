/*
 * Picks one of five alert and event item collections for display, according to the current alarm
 * category. A multi-binding supplies six values in a fixed order: the category first, then the
 * collections for Critical, Severe, Light, Notice and Event. Convert returns the chosen collection
 * object itself, and ConvertBack throws, so the binding only flows from source to target.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using FenviDor.Components.Parts.AlertAndEventPart;
    using FenviDor.Hmi.Components.Parts.AlertAndEventPart;

    /// <summary>
    /// 現在のイベント箇所を紐付けるコンバーターです。
    /// </summary>
    public class CurrentEventItemsConverter : IMultiValueConverter
    {
        /// <summary>
        /// バインド値からバインディングターゲット値へ変換します。
        /// </summary>
        /// <param name="values">バイドングターゲット</param>
        /// <param name="targetType">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>アラーム・イベント項目リスト</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // While any binding source is still unresolved, return null here, before the casts
            // below, which would otherwise fail on DependencyProperty.UnsetValue.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return null;
            }

            // All five collections are cast before the switch, so a wrongly typed value in any
            // slot throws even when another category is chosen; a null collection passes through
            // as null.
            var currentCategory = (AlarmCategory)values[0];
            var critical = (AlertAndEventItemCollection)values[1];
            var serious = (AlertAndEventItemCollection)values[2];
            var light = (AlertAndEventItemCollection)values[3];
            var notice = (AlertAndEventItemCollection)values[4];
            var events = (AlertAndEventItemCollection)values[5];
            // Example: category Severe returns values[2]; a category outside the five cases throws
            // NotSupportedException.
            switch (currentCategory)
            {
                case AlarmCategory.Critical:
                    return critical;
                case AlarmCategory.Severe:
                    return serious;
                case AlarmCategory.Light:
                    return light;
                case AlarmCategory.Notice:
                    return notice;
                case AlarmCategory.Event:
                    return events;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// バイディングターゲット値からバインド値へ変換します。
        /// </summary>
        /// <param name="value">バイドングターゲット</param>
        /// <param name="targetTypes">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>オブジェクト配列</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
