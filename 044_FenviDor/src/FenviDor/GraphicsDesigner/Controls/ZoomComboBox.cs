/*
 * A fixed-width combo box in toolbar style for choosing a zoom level. Its items come from the
 * shared ZoomCollection instance, and its selected value is two-way bound to the
 * ZoomSettingInfo.CurrentZoomProperty setting of the shared ZoomSettingInfo instance, so a pick
 * updates that setting and a change to the setting updates the shown selection.
 */
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using ICSharpCode.Core.Presentation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Controls
{
    /// <summary>
    /// ズーム倍率COMBO
    /// </summary>
    public class ZoomComboBox:ComboBox,IStatusUpdate
    {
        static ZoomComboBox()
        {
			// Every instance uses the toolbar combo box style instead of the plain ComboBox look.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ZoomComboBox), new FrameworkPropertyMetadata(System.Windows.Controls.ToolBar.ComboBoxStyleKey));
        }
        public  ZoomComboBox()
            :base()
            {
				//幅固定
				Width = 60;
                //設定情報の実態
                SelectedValuePath = "Key";
                // The two-way binding works with SelectedValuePath "Key": the setting receives the
                // chosen item's Key, while DisplayMemberPath shows its Value.
                var itemsbinding = new Binding(ZoomSettingInfo.CurrentZoomProperty.Name) { Source = ZoomSettingInfo.Instance, Mode = BindingMode.TwoWay };
                SetBinding(ZoomComboBox.SelectedValueProperty, itemsbinding);
                DisplayMemberPath = "Value";
                ItemsSource = ZoomCollection.Instance;
            }

        #region "ステータスの更新"

        /// <summary>
        /// ステータスの更新
        /// </summary>
        public void UpdateStatus()
        {
            // The box is enabled only while ActiveGraphicsViewHelper.CanDrawingGraphics is true.
            this.IsEnabled = ActiveGraphicsViewHelper.CanDrawingGraphics;
        }

        /// <summary>
        /// テキストの更新
        /// </summary>
        public void UpdateText()
        {
        }

        #endregion
    }
}
