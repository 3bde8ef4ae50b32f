/*
 * Extends WatermarkTextBox with a ShowWatermark flag and makes the control look up its own default
 * style keyed by its type instead of the base class's.
 */
using Microsoft.Windows.Controls;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Controls
{
    public class WatermarkTextBoxEx : WatermarkTextBox
    {
        static WatermarkTextBoxEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (WatermarkTextBoxEx),
                                                     new FrameworkPropertyMetadata(typeof (WatermarkTextBoxEx)));
        }

        /// <summary>
        /// Defaults to false and has no change callback, so nothing happens in code when it
        /// changes.
        /// </summary>
        public static readonly DependencyProperty ShowWatermarkProperty = DependencyProperty.Register("ShowWatermark", typeof(bool), typeof(WatermarkTextBoxEx), new FrameworkPropertyMetadata(false));

        public bool ShowWatermark
        {
            get { return (bool)GetValue(ShowWatermarkProperty); }
            set { SetValue(ShowWatermarkProperty, value); }
        }
    }
}
