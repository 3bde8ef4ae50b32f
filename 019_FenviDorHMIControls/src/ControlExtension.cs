/*
 * Extension that binds a dependency property of one element to a path on an explicitly given
 * source, with optional mode, converter and converter parameter. ConditionGrid uses it to tie its
 * data grid to its own properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace FenviDor.HMI.Controls
{
    public static class ControlExtension
    {
        /// <summary>
        /// 使用设置的数据绑定，关联界面元素
        /// </summary>
        /// <param name="control"></param>
        /// <param name="source">数据源</param>
        /// <param name="path">数据源对应属性名称</param>
        /// <param name="bindingTargetControl">界面元素</param>
        /// <param name="uIdependencyProperty">界面元素的属性</param>
        /// <param name="mode">数据绑定模式</param>
        /// <param name="converter">数据值的转换器，视数据类型，如有需要将其设置</param>
        /// <param name="converterParameter">数据值转换器的参数，视数据类型，如有需要将其设置</param>
        public static void BindingDataSourceAndUiElement(this Control control,object source, string path,
            FrameworkElement bindingTargetControl, DependencyProperty uIdependencyProperty,
            BindingMode mode=BindingMode.TwoWay,IValueConverter converter=null, object converterParameter=null)
        {
            // The control the method is called on only serves as the extension receiver. The
            // binding is set on bindingTargetControl, with source and path exactly as given, and a
            // null converter passes values through unchanged.
            var binding = new Binding
            {
                Source = source,
                Mode = mode,
                Path = new PropertyPath(path),
                Converter = converter,
                ConverterParameter = converterParameter
            };
            bindingTargetControl.SetBinding(uIdependencyProperty, binding);
        }
    }
}
