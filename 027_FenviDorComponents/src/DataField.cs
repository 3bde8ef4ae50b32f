/*
 * A content control that shows a text label beside its content: its style supplies a TextBlock
 * named Label, whose text follows the Label property and whose margin comes from ControlInterval
 * through a converter once the template is applied.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Components.Converter;
using FenviDor.HMI.Controls;

namespace FenviDor.Components
{
    /// <summary>
    /// ラベル付きコントロール
    /// </summary>
    public class DataField : ContentControl
    {
        /// <summary>
        /// テキストラベルに割り当てられているデータコンテキストのプロパティ名
        /// </summary>
        public static readonly DependencyProperty LabelProperty
            = DependencyProperty.Register("Label", 
                                          typeof(string),
                                          typeof(DataField));

        /// <summary>
        /// ラベルとコントロールの間隔
        /// </summary>
        public static readonly DependencyProperty ControlIntervalProperty
            = DependencyProperty.Register("ControlInterval",
                                          typeof(double),
                                          typeof(DataField),
                                          new PropertyMetadata(10.0));

        /// <summary>
        /// Points the default style key at this type so the control takes its own theme style,
        /// which has to contain the Label part.
        /// </summary>
        static DataField()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DataField),
                new FrameworkPropertyMetadata(typeof(DataField)));
        }

        /// <summary>
        /// テンプレートが適用された時に行われます
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The text is bound one way, so later Label changes reach the TextBlock, while the
            // margin is requested as OneTime and takes the ControlInterval value current when the
            // template is applied.
            TextBlock label = GetTemplateChild("Label") as TextBlock;

            // ラベル
            this.BindingDataSourceAndUiElement(
                this,
                "Label",
                label,
                TextBlock.TextProperty,
                System.Windows.Data.BindingMode.OneWay);

            // コントロール間隔
            this.BindingDataSourceAndUiElement(
                this,
                "ControlInterval",
                label,
                MarginProperty,
                System.Windows.Data.BindingMode.OneTime,
                new DoubleToDataFieldIntervalConverter());
        }

        /// <summary>
        /// テキストラベルに割り当てられているデータコンテキストのプロパティを取得または設定します
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// ラベルとコントロールの間隔
        /// </summary>
        public double ControlInterval
        {
            // The cast relies on the property being registered as double with the double default
            // 10.0; WPF rejects a registration whose default does not match the property type.
            get { return (double)GetValue(ControlIntervalProperty); }
            set { SetValue(ControlIntervalProperty, value); }
        }
    }
}
