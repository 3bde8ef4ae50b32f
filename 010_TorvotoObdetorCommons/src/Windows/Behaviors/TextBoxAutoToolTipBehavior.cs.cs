/*
 * Gives a TextBox a tooltip with its full text, shown only while the text is wider than the
 * visible area. Setting IsEnabled to true creates a per-TextBox behavior object. That object
 * subscribes to LayoutUpdated and sets the tooltip placement, delay and shadow, and it is stored
 * in the hidden Instance attached property. After every layout update, the content width is
 * compared with the viewport width, and the tooltip becomes the text or null. Setting IsEnabled to
 * false reads the stored instance back and removes its LayoutUpdated handler.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;


namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>テキストボックスにツールチップの自動表示の機能を提供します。</summary>
    public class TextBoxAutoToolTipBehavior
    {
        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// テキストボックスのはみ出た部分に文字が見切れた時にツールチップが自動表示されるかどうかを示す値、あるいはその値を設定します。
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(TextBoxAutoToolTipBehavior), new UIPropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// <see cref="DependencyProperty"/> を表します。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public static readonly DependencyProperty InstanceProperty =
            DependencyProperty.RegisterAttached("Instance", typeof(TextBoxAutoToolTipBehavior), typeof(TextBoxAutoToolTipBehavior), new UIPropertyMetadata(null));

        /// <summary>テキストボックスの参照。</summary>
        private readonly TextBox textBox;

        /// <summary>
        /// テキストボックスのテキストがはみ出た部分に文字が見切れた時にツールチップが自動表示されるかどうかを示す値を取得します。
        /// </summary>
        /// <param name="obj">取得元となるオブジェクト。</param>
        /// <returns>
        /// テキストボックスのテキストがはみ出た部分に文字が見切れた時にツールチップが自動表示する時は true。それ以外の場合は false。
        /// </returns>
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// テキストボックスのテキストがはみ出た部分に文字が見切れた時にツールチップが自動表示されるかどうかを示す値を設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">
        /// テキストボックスのテキストがはみ出た部分に文字が見切れた時にツールチップが自動表示する時は true。それ以外の場合は false。
        /// </param>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// テキストボックスのテキストがはみ出た部分に文字が見切れた時はTrueのツールチップの自動表示機能のインスタンスを取得します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <returns>自動表示機能のインスタンス。</returns>
        public static TextBoxAutoToolTipBehavior GetInstance(DependencyObject obj)
        {
            return (TextBoxAutoToolTipBehavior)obj.GetValue(InstanceProperty);
        }

        /// <summary>
        /// テキストボックスのテキストがはみ出た部分に文字が見切れた時はTrueのツールチップの自動表示機能のインスタンスを設定します。
        /// </summary>
        /// <param name="obj">設定先となるオブジェクト。</param>
        /// <param name="value">自動表示機能のインスタンス。</param>
        public static void SetInstance(DependencyObject obj, TextBoxAutoToolTipBehavior value)
        {
            obj.SetValue(InstanceProperty, value);
        }

        /// <summary>
        /// コンストラクタ。通常は使わない。
        /// </summary>
        /// <param name="textBox">ツールチップの自動表示をする対象のテキストボックス。</param>
        private TextBoxAutoToolTipBehavior(TextBox textBox)
        {
            // Each instance serves exactly one TextBox, which is captured here and used by every
            // later hook, unhook and computation.
            this.textBox = textBox;
        }

        /// <summary>
        /// <see cref="IsEnabledProperty"/> の値が変わった時に実行する処理を定義します。
        /// </summary>
        /// <param name="d">イベントが発生したオブジェクト。</param>
        /// <param name="e">イベントの情報。</param>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = d as TextBox;
            if (textBox == null) return;

            if (true.Equals(e.NewValue))
            {
                // The callback runs only when the value actually changes. A previous instance was
                // therefore already unhooked when IsEnabled went false, and is simply replaced in
                // Instance.
                var behavior = new TextBoxAutoToolTipBehavior(textBox);
                behavior.Hook();
                // The handler is an instance method, so only the same instance can remove it
                // later; storing it here lets the disable branch find it.
                SetInstance(textBox, behavior);
            }
            else
            {
                var behavior = GetInstance(textBox);
                // If no instance was stored, there is no handler to remove.
                if (behavior == null) return;

                // Unhook only detaches the handler. The tooltip settings, the current tooltip and
                // the Instance value stay as they are.
                behavior.Unhook();
            }
        }

        /// <summary>
        /// テキストボックスの参照との関連付けを解除します。
        /// </summary>
        private void Unhook()
        {
            // Removing the handler needs the same instance that added it, which is why Instance
            // keeps that object.
            textBox.LayoutUpdated -= this.OnTextBoxLayoutUpdated;
        }

        /// <summary>
        /// テキストボックスの参照を接続し、ツールチップの表示先を指定します。
        /// </summary>
        private void Hook()
        {
            // LayoutUpdated is raised after any layout pass on the dispatcher, not only after this
            // TextBox's layout, so the check runs often.
            textBox.LayoutUpdated += this.OnTextBoxLayoutUpdated;
            ToolTipService.SetPlacement(textBox, PlacementMode.RelativePoint);
            ToolTipService.SetInitialShowDelay(textBox, 40);
            // The tooltip opens after 40 ms, without a drop shadow, at a point relative to the
            // TextBox.
            ToolTipService.SetHasDropShadow(textBox, false);
        }

        /// <summary>
        /// テキストボックスのレイアウトが更新された時に実行する処理を定義します。
        /// </summary>
        /// <param name="sender">イベントが発生したオブジェクト。</param>
        /// <param name="e">イベントの情報。</param>
        private void OnTextBoxLayoutUpdated(object sender, EventArgs e)
        {
            // The stored TextBox is used and sender is ignored, because the handler belongs to one
            // TextBox.
            ComputeAutoTooltip(textBox);
        }

        /// <summary>
        /// テキストがはみ出ているかどうかを判定し、はみ出ている場合はテキストを、それ以外の場合は null をツールチップに設定します。
        /// </summary>
        /// <param name="textBox">ツールチップの自動表示をする対象のテキストボックス。</param>
        private static void ComputeAutoTooltip(TextBox textBox)
        {
            // ExtentWidth is the width of the whole content and ViewportWidth is the visible
            // width. For example, an extent of 250 against a viewport of 200 sets the full text as
            // the tooltip, while equal widths set it to null.
            ToolTipService.SetToolTip(
                textBox,
                textBox.ExtentWidth > textBox.ViewportWidth ? textBox.Text : null);
        }
    }
}
