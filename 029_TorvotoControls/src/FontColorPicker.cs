/*
 * Color picker that reports color choices through a bubbling ColorChecked routed event. Every
 * change of SelectedColor raises the event with the old and new colors. Clicking the template's
 * PART_PickerFontIndicator button raises it again with the current color as both values, so a
 * listener can reapply the same color without it changing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
namespace Torvoto.Controls
{
    /// <summary>
    /// 自定义FontColorPicker
    /// </summary>
    public class FontColorPicker : ColorPicker
    {
        private Button _fontDirectIndicator;

        /// <summary>
        /// 颜色选择事件
        /// </summary> 
        public static readonly RoutedEvent ColorCheckedEvent = EventManager.RegisterRoutedEvent(
                                                               "ColorChecked",
                                                               RoutingStrategy.Bubble,
                                                               typeof(RoutedPropertyChangedEventHandler<Color>),
                                                               typeof(FontColorPicker));

        /// <summary>
        /// 颜色选择事件
        /// </summary>
        public event RoutedPropertyChangedEventHandler<Color> ColorChecked
        {
            add { this.AddHandler(ColorCheckedEvent, value); }
            remove { this.RemoveHandler(ColorCheckedEvent, value); }
        }

        static FontColorPicker()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
            typeof(FontColorPicker), new FrameworkPropertyMetadata(typeof(FontColorPicker)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _fontDirectIndicator = this.GetTemplateChild("PART_PickerFontIndicator") as Button;
            if (_fontDirectIndicator != null)
            {
                // Removing before adding keeps a single subscription when the template is applied
                // again and returns the same button; a template without this part simply gets no
                // click behaviour.
                _fontDirectIndicator.Click -= new RoutedEventHandler(DoClickDirectIndicator);
                _fontDirectIndicator.Click += new RoutedEventHandler(DoClickDirectIndicator);
            }
        }
        /// <summary>
        /// 点击指示按钮时，以当前选中的颜色引发颜色选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoClickDirectIndicator(object sender, RoutedEventArgs e)
        {
            OnColorChecked(this.SelectedColor, this.SelectedColor);
        }

        /// <summary>
        /// 当选中颜色改变时
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        public override void OnSelectedColorChanged(System.Windows.Media.Color oldValue, System.Windows.Media.Color newValue)
        {
            base.OnSelectedColorChanged(oldValue, newValue);
            // ColorChecked fires on every change of SelectedColor, including changes made in code,
            // not only on user picks.
            OnColorChecked(oldValue, newValue);
        }
        /// <summary>
        /// 引发字体颜色选择事件
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnColorChecked(Color oldValue, Color newValue)
        {
            // The RoutedEvent has to be set on the args before RaiseEvent, which rejects args that
            // carry no routed event.
            var arg = new RoutedPropertyChangedEventArgs<Color>(oldValue, newValue);
            arg.RoutedEvent = ColorCheckedEvent;
            RaiseEvent(arg);
        }
    }
}
