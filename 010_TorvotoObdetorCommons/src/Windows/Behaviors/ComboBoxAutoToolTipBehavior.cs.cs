/*
 * Gives a ComboBox a tooltip that shows its text only when that text does not fit, driven by three
 * attached properties. Setting IsEnabled to true sets the tooltip placement, delay and offsets,
 * binds the hidden Text attached property, and subscribes to SizeChanged. Text is bound either to
 * the ComboBox's own Text or to the DisplayMemberPath value of the selected item. After that,
 * every change of Text or of the control's size measures the text again and sets the tooltip to
 * the text or to null. Changing TextBindingMode while enabled switches both the binding and the
 * SelectionChanged subscription, and disabling removes the handlers and the binding.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;


namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>コンボボックスのツールチップの自動表示の機能を提供します。</summary>
    public class ComboBoxAutoToolTipBehavior
    {
        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// コンボボックスのテキストがはみ出た時にツールチップが自動表示されるかどうかを示す値、あるいはその値を設定します。
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ComboBoxAutoToolTipBehavior), new UIPropertyMetadata(false, OnIsEnabledPropertyChanged));

        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// ツールチップのテキストの参照先を指定する列挙値を取得します。
        /// </summary>
        public static readonly DependencyProperty TextBindingModeProperty = DependencyProperty.RegisterAttached("TextBindingMode", typeof(ComboBoxToolTipTextBindingModes), typeof(ComboBoxAutoToolTipBehavior), new PropertyMetadata(ComboBoxToolTipTextBindingModes.Text, TextBindingModePropertyChangedCallback));

        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// ツールチップに表示するテキストを取得します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached("Text", typeof(string), typeof(ComboBoxAutoToolTipBehavior), new UIPropertyMetadata(null, OnTargetTextChanged));

        /// <summary>
        /// コンボボックスのテキストがはみ出た時にツールチップが自動表示されるかどうかを示す値を取得します。
        /// </summary>
        /// <param name="obj">取得元となるオブジェクト。</param>
        /// <returns>コンボボックスのテキストがはみ出た時にツールチップが自動表示する時は true。それ以外の場合は false。</returns>
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// コンボボックスのテキストがはみ出た時にツールチップが自動表示されるかどうかを示す値を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">
        /// コンボボックスのテキストがはみ出た時にツールチップが自動表示する時は true。それ以外の場合は false。
        /// </param>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// <see cref="IsEnabledProperty"/> の値が変わった時に実行する処理を定義します。
        /// </summary>
        /// <param name="d">イベントが発生したオブジェクト。</param>
        /// <param name="e">イベントの情報。</param>
        private static void OnIsEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = d as ComboBox;
            if (comboBox == null) return;

            // e.NewValue is boxed, so true.Equals matches only an actual boolean true.
            if (true.Equals(e.NewValue))
            {
                // With RelativePoint placement, the 2-pixel offsets put the tooltip just inside
                // the control's top-left corner, and it opens after 40 ms.
                ToolTipService.SetPlacement(comboBox, PlacementMode.RelativePoint);
                ToolTipService.SetInitialShowDelay(comboBox, 40);
                ToolTipService.SetHorizontalOffset(comboBox, 2);
                ToolTipService.SetVerticalOffset(comboBox, 2);

                // The mode is read here, so a mode set while the behavior was disabled takes
                // effect at this point.
                if (GetTextBindingMode(comboBox) == ComboBoxToolTipTextBindingModes.SelectedItemDisplayMemberPath)
                {
                    // In this mode the binding's Source is one fixed item, so every selection
                    // change has to rebuild it.
                    comboBox.SelectionChanged += comboBox_SelectionChanged;
                    RebindTextToSelectedItem(comboBox);
                }
                else
                {
                    // Removing a handler that was never added does nothing, so this is harmless in
                    // Text mode.
                    comboBox.SelectionChanged -= comboBox_SelectionChanged;
                    RebindTextToText(comboBox);
                }
                // The new binding may produce the same Text value as before, and then no change
                // callback fires, so the tooltip is computed here explicitly.
                ComputeAutoTooltip(comboBox);

                // A change in width alone can make the text fit or overflow, so each resize also
                // recomputes the tooltip.
                comboBox.SizeChanged += OnTargetSizeChanged;
            }
            else
            {
                comboBox.SelectionChanged -= comboBox_SelectionChanged;
                comboBox.SizeChanged -= OnTargetSizeChanged;

                // Clearing the binding makes Text fall back to its default of null.
                BindingOperations.ClearBinding(comboBox, TextProperty);
            }
        }

        /// <summary>
        /// コンボボックスの選択項目が変更された時に実行する処理を定義します。
        /// </summary>
        /// <param name="sender">イベントが発生したオブジェクト。</param>
        /// <param name="e">イベント情報。</param>
        private static void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler is only attached to ComboBox instances, so the direct cast holds.
            RebindTextToSelectedItem((ComboBox)sender);
        }

        /// <summary>
        /// ツールチップの <see cref="TextProperty"/> にコンボボックスの選択項目の <see cref="ComboBox.DisplayMemberPath"/> をツールチップのテキストとして参照するようにバインドします。
        /// </summary>
        /// <param name="cb">設定先となるコンボボックス。</param>
        private static void RebindTextToSelectedItem(ComboBox cb)
        {
            // This guard runs before the rebind, so a SelectionChanged event that arrives after
            // the mode has changed does not overwrite the Text-mode binding.
            if ((ComboBoxToolTipTextBindingModes)cb.GetValue(TextBindingModeProperty) == ComboBoxToolTipTextBindingModes.SelectedItemDisplayMemberPath)
            {
                // Only one binding source feeds Text at any time, so the old one is cleared first.
                BindingOperations.ClearBinding(cb, TextProperty);
                // The path is DisplayMemberPath on the currently selected item. When
                // DisplayMemberPath is empty, the path is empty and the binding refers to the item
                // itself.
                cb.SetBinding(TextProperty, new Binding(cb.DisplayMemberPath) { Source = cb.SelectedItem });
            }
        }

        /// <summary>
        /// ツールチップが参照するテキストを指定する列挙値を取得します。
        /// </summary>
        /// <param name="obj">取得先となるオブジェクト。</param>
        /// <returns>ツールチップテキストの参照プロパティを指定する列挙値。</returns>
        public static ComboBoxToolTipTextBindingModes GetTextBindingMode(DependencyObject obj)
        {
            return (ComboBoxToolTipTextBindingModes)obj.GetValue(TextBindingModeProperty);
        }

        /// <summary>
        /// ツールチップが参照するテキストを指定する列挙値を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">ツールチップテキストの参照プロパティを指定する列挙値。</param>
        public static void SetTextBindingMode(DependencyObject obj, ComboBoxToolTipTextBindingModes value)
        {
            obj.SetValue(TextBindingModeProperty, value);
        }

        /// <summary>
        /// <see cref="TextBindingModeProperty"/> の値が変わった時に実行する処理を定義します。
        /// </summary>
        /// <param name="dependencyObject">イベントが発生したオブジェクト。</param>
        /// <param name="dependencyPropertyChangedEventArgs">イベントの情報。</param>
        private static void TextBindingModePropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var comboBox = dependencyObject as ComboBox;
            // While the behavior is disabled, the new mode is only stored, and the enable branch
            // of OnIsEnabledPropertyChanged applies it later.
            if (comboBox == null || !GetIsEnabled(comboBox)) return;
            if ((ComboBoxToolTipTextBindingModes)dependencyPropertyChangedEventArgs.NewValue == ComboBoxToolTipTextBindingModes.SelectedItemDisplayMemberPath)
            {
                comboBox.SelectionChanged += comboBox_SelectionChanged;
                RebindTextToSelectedItem(comboBox);
            }
            else
            {
                comboBox.SelectionChanged -= comboBox_SelectionChanged;
                RebindTextToText(comboBox);
            }
        }

        /// <summary>
        /// ツールチップの <see cref="TextProperty"/> にコンボボックスの <see cref="ComboBox.TextProperty"/> をツールチップのテキストとして参照するようにバインド変更します。
        /// </summary>
        /// <param name="cb">バインド変更先となるコンボボックス。</param> 
        private static void RebindTextToText(ComboBox cb)
        {
            BindingOperations.ClearBinding(cb, TextProperty);
            // The ComboBox binds to itself through RelativeSource Self, one way, so its displayed
            // or typed text flows into Text and Text never writes back.
            cb.SetBinding(TextProperty, new Binding()
            {
                Path = new PropertyPath(ComboBox.TextProperty),
                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                Mode = BindingMode.OneWay
            });
        }

        /// <summary>
        /// ツールチップに表示するテキストを取得します。
        /// </summary>
        /// <param name="obj">取得先となるオブジェクト。</param>
        /// <returns>ツールチップに表示するテキスト。</returns>
        public static string GetText(DependencyObject obj)
        {
            return (string)obj.GetValue(TextProperty);
        }

        /// <summary>
        /// ツールチップに表示するテキストを設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">ツールチップに表示するテキスト。</param>
        public static void SetText(DependencyObject obj, string value)
        {
            obj.SetValue(TextProperty, value);
        }
        /// <summary>
        /// <see cref="TextProperty"/> の値が変わった時に実行する処理を定義します。
        /// </summary>
        /// <param name="d">イベントが発生したオブジェクト。</param>
        /// <param name="e">イベントの情報。</param>
        private static void OnTargetTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = d as ComboBox;
            if (comboBox == null) return;

            ComputeAutoTooltip(comboBox);
        }

        /// <summary>
        /// コンボボックスのサイズが変化した時に実行する処理を定義します。
        /// </summary>
        /// <param name="sender">イベントが発生したオブジェクト。</param>
        /// <param name="e">イベントの情報。</param>
        private static void OnTargetSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                ComputeAutoTooltip(comboBox);
            }
        }

        /// <summary>
        /// ツールチップのテキストが表示先からはみ出るかどうかを計算し、表示する場合は文字列を、表示しない場合は null をツールチップに設定します。
        /// </summary>
        /// <param name="comboBox">ツールチップ表示をするコンボボックス。</param>
        private static void ComputeAutoTooltip(ComboBox comboBox)
        {
            // The TextBlock is a throwaway measuring object and is never added to the visual tree.
            // Because it has no parent, it does not inherit the ComboBox's font settings. Using
            // the ComboBox's Padding as its Margin adds the left and right padding to the measured
            // width.
            var dummyTextBlock = new TextBlock
            {
                Text = GetText(comboBox),
                Margin = comboBox.Padding
            };
            // Infinite available space makes the TextBlock report its natural single-line width,
            // with no wrapping or clipping.
            dummyTextBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var textWidth = dummyTextBlock.DesiredSize.Width;

            // SystemParameters.VerticalScrollBarWidth is added on top of the text width. For
            // example, text of 100 plus padding 4+4 gives 108; with a scroll bar width of 17 that
            // makes 125, which exceeds an ActualWidth of 120, so the tooltip is set. Text of 90
            // gives 115, and the tooltip is null.
            ToolTipService.SetToolTip(comboBox, (comboBox.ActualWidth < textWidth + SystemParameters.VerticalScrollBarWidth) ? dummyTextBlock.Text : null);
        }
    }
}
