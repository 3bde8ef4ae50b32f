/*
 * Templated control that edits a sector's width and its start and end angles through three
 * NumericUpDown template parts. After the template is applied, each part that is found is bound
 * two-way to the matching member of SecterAngle (Scale, StartAngle, EndAngle), so edits flow
 * straight into that object. The width part also takes its limits one-way from ScaleMinimun and
 * ScaleMaximun. The change callbacks of those two properties clamp the current width into the new
 * limit. Both angles are float values limited to 0 through 360.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Windows.Controls;

    using Binding = System.Windows.Data.Binding;
    using BindingMode = System.Windows.Data.BindingMode;
    using DataType = FenviDor.Hmi.DataType;
    using NumericUpDown = FenviDor.HMI.Controls.NumericUpDown;

    /// <summary>
    /// 扇形开始角度和结束角度控件.
    /// </summary>
    [TemplatePart(Name = "PART_SecterWidth", Type = typeof(NumericUpDown))]
    [TemplatePart(Name = "PART_StartAngle", Type = typeof(NumericUpDown))]
    [TemplatePart(Name = "PART_EndAngle", Type = typeof(NumericUpDown))]
    public class BarSecterAngleBox : Control
    {
        #region const & readonly

        /// <summary>
        /// 扇形角度依赖属性.
        /// </summary>
        public static readonly DependencyProperty SecterAngleProperty =
            DependencyProperty.Register("SecterAngle", typeof(BarSecterAngle), typeof(BarSecterAngleBox), new UIPropertyMetadata(null));

        /// <summary>
        /// 扇形宽度的最大值依赖属性.
        /// </summary>
        public static readonly DependencyProperty ScaleMaximunProperty =
            DependencyProperty.Register("ScaleMaximun", typeof(double), typeof(BarSecterAngleBox), new UIPropertyMetadata(0.0, ScaleMaximunPropertyChangedCallback));

        /// <summary>
        /// 扇形宽度的最小值依赖属性.
        /// </summary>
        public static readonly DependencyProperty ScaleMinimunProperty =
            DependencyProperty.Register("ScaleMinimun", typeof(double), typeof(BarSecterAngleBox), new UIPropertyMetadata(0.0, ScaleMinimunPropertyChangedCallback));

        #endregion const & readonly

        #region fields

        /// <summary>
        /// Template parts; each stays null if the template lacks it or in design mode, and Bind and
        /// the limit callbacks check for null before use.
        /// </summary>
        private NumericUpDown _SecterWidth;
        private NumericUpDown _StartAngle;
        private NumericUpDown _EndAngle;

        #endregion fields

        #region ctor

        /// <summary>
        /// Points the default style key at this type, so the control picks up its theme style,
        /// which supplies the PART_ elements.
        /// </summary>
        static BarSecterAngleBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BarSecterAngleBox), new FrameworkPropertyMetadata(typeof(BarSecterAngleBox)));
        }

        #endregion ctor

        #region override methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In the designer no parts are looked up or bound, so the template renders without
            // data.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _SecterWidth = GetTemplateChild("PART_SecterWidth") as NumericUpDown;
                _StartAngle = GetTemplateChild("PART_StartAngle") as NumericUpDown;
                _EndAngle = GetTemplateChild("PART_EndAngle") as NumericUpDown;

                // Bind runs after every template application, so a re-templated control binds its
                // new parts.
                this.Bind();
            }
        }

        #endregion override methods

        #region private methods

        private void Bind()
        {
            if (_SecterWidth != null)
            {
                // With Source set to this, the path SecterAngle.Scale follows whatever object
                // SecterAngle holds. If SecterAngle is null, the part shows no bound value;
                // replacing SecterAngle moves the binding to the new object.
                _SecterWidth.SetBinding(NumericUpDown.ValueProperty, new Binding("SecterAngle.Scale")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
                // Both limits default to 0.0, so until a host sets them the width range is 0 to 0.
                _SecterWidth.SetBinding(NumericUpDown.MaximumProperty, new Binding("ScaleMaximun")
                {
                    Source = this,
                    Mode = BindingMode.OneWay
                });
                _SecterWidth.SetBinding(NumericUpDown.MinimumProperty, new Binding("ScaleMinimun")
                {
                    Source = this,
                    Mode = BindingMode.OneWay
                });

                // Width steps by 1 with 20 as its default value; unlike the angle parts, its data
                // type is not set here.
                _SecterWidth.DefaultValue = 20;
                _SecterWidth.Increment = 1;
            }

            if (_StartAngle != null)
            {
                _StartAngle.SetBinding(NumericUpDown.ValueProperty, new Binding("SecterAngle.StartAngle")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
                // Start angle is a float limited to 0 through 360, with default 0 and step 1.
                _StartAngle.DataType = DataType.Float;
                _StartAngle.DefaultValue = 0;
                _StartAngle.Increment = 1;
                _StartAngle.Minimum = 0;
                _StartAngle.Maximum = 360;
            }

            // End angle uses the same range but defaults to 360, so the two defaults together
            // describe a full circle.
            if (_EndAngle != null)
            {
                _EndAngle.SetBinding(NumericUpDown.ValueProperty, new Binding("SecterAngle.EndAngle")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
                _EndAngle.DataType = DataType.Float;  //将DataType属性设为浮点型
                _EndAngle.DefaultValue = 360;
                _EndAngle.Increment = 1;
                _EndAngle.Minimum = 0;
                _EndAngle.Maximum = 360;
            }
        }

        private void DoubleUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            if (string.IsNullOrEmpty(nud.Text))
            {
                nud.Value = nud.DefaultValue;
            }
        }

        #endregion private methods

        #region properties

        /// <summary>
        /// 扇形角度.
        /// </summary>
        public BarSecterAngle SecterAngle
        {
            get { return (BarSecterAngle)this.GetValue(SecterAngleProperty); }
            set { this.SetValue(SecterAngleProperty, value); }
        }

        /// <summary>
        /// 扇形大小最大值.
        /// </summary>
        public double ScaleMaximun
        {
            get { return (double)this.GetValue(ScaleMaximunProperty); }
            set { this.SetValue(ScaleMaximunProperty, value); }
        }

        /// <summary>
        /// Keeps the current width inside a lowered maximum: with width 80 and a new maximum of 50,
        /// Math.Min gives 50, while raising the maximum leaves the width as is. SetCurrentValue
        /// changes the value without removing the two-way binding, so the clamped width also
        /// reaches SecterAngle.Scale.
        /// </summary>
        private static void ScaleMaximunPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BarSecterAngleBox selectAngleBox = d as BarSecterAngleBox;
            // Before the template is applied there is no width part, so nothing is clamped.
            if (e.NewValue != e.OldValue && selectAngleBox != null && selectAngleBox._SecterWidth != null)
            {
                selectAngleBox._SecterWidth.SetCurrentValue(NumericUpDown.ValueProperty, Math.Min((double)e.NewValue, selectAngleBox._SecterWidth.Value));
            }
        }

        /// <summary>
        /// 扇形大小最小值.
        /// </summary>
        public double ScaleMinimun
        {
            get { return (double)this.GetValue(ScaleMinimunProperty); }
            set { this.SetValue(ScaleMinimunProperty, value); }
        }

        /// <summary>
        /// Mirror of the maximum callback: with width 10 and a new minimum of 15, Math.Max gives
        /// 15, while lowering the minimum leaves the width unchanged.
        /// </summary>
        private static void ScaleMinimunPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BarSecterAngleBox selectAngleBox = d as BarSecterAngleBox;
            if (e.NewValue != e.OldValue && selectAngleBox != null && selectAngleBox._SecterWidth != null)
            {
                selectAngleBox._SecterWidth.SetCurrentValue(NumericUpDown.ValueProperty, Math.Max((double)e.NewValue, selectAngleBox._SecterWidth.Value));
            }
        }

        #endregion properties
    }
}
