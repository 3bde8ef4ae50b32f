/*
 * Code-behind for the table's general settings view. It loads the XAML, refills an emptied width
 * or height box with "1" when that box loses focus, and maps the unit address location frame to
 * the smartAddress control so a locating request can reach it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Windows.Controls;

using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using FenviDor.Locating;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 区域属性视图
    /// </summary>
    public partial class TableSettingNormalView : UserControl, ILocator
    {
        /// <summary>
        /// 初始化 TableSettingNormalView
        /// </summary>
        public TableSettingNormalView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 防止nullpoint异常
        /// </summary>
        private void positionHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only a completely empty text is replaced; text made of spaces is left as it is.
            if (this.positionHeight.Text == "")
            {
                this.positionHeight.Text = "1";                
            }
        }

        /// <summary>
        /// 防止nullpoint异常
        /// </summary>
        private void positionWidth_LostFocus(object sender, RoutedEventArgs e)
        {            
            if (this.positionWidth.Text == "")
            {
                this.positionWidth.Text = "1";
                
            }
            
        }

        #region "定位"

        /// <summary>
        /// 定位到区域地址框并选中
        /// </summary>
        /// <param name="token">任务取消令牌</param>
        /// <param name="errorCallback">错误回调</param>
        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token,
            Action<Error> errorCallback)
        {
            // Only one frame, UnitAddressInfo, is mapped. The map is handed to LocateOnViewLoaded
            // as a lambda rather than built at call time, so it can be created once the view's
            // named controls exist.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>
                          {
                              { TableNormalLocationTable.UnitAddressInfo, smartAddress },
                          });
        }

        #endregion
    }
}
