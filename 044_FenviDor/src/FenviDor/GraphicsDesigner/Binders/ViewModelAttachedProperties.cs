/*
 * Holds the ViewModel attached dependency property that the view binders use to store a view model
 * on any WPF element, with a static getter and setter around it.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// 提供附加到视图上的视图模型属性。
    /// </summary>
    internal class ViewModelAttachedProperties : DependencyObject
    {
        /// <summary>
        /// 视图模型附加属性。
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.RegisterAttached("ViewModel", typeof(object), typeof(ViewModelAttachedProperties), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// 获取视图上的视图模型。
        /// </summary>
        /// <param name="element">视图实例。</param>
        public static object GetViewModel(object element)
        {
            // The element must be a DependencyObject: anything else throws InvalidCastException
            // and null throws NullReferenceException; an element that was never set returns the
            // metadata default, null.
            return ((DependencyObject)element).GetValue(ViewModelProperty);
        }

        /// <summary>
        /// 设置视图上的视图模型。
        /// </summary>
        /// <param name="element">视图实例。</param>
        /// <param name="value">视图模型。</param>
        public static void SetViewModel(object element, object value)
        {
            ((DependencyObject)element).SetValue(ViewModelProperty, value);
        }
    }
}
