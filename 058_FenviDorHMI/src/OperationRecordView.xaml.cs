/*
 * Shows a tree of windows and their components and reloads it from a supplied function whenever
 * the language combo box changes. It sends each tree selection to a locate callback as a
 * window/component pair. Through ILocator it maps two location frames to named elements of the
 * view, so outside locating requests can reach them. The parameterless constructor only builds the
 * XAML, so both the reload and the selection forwarding exist only when the two-argument
 * constructor is used.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using System.Threading.Tasks;
using FenviDor.HMI.Controls;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Models.HMI;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// 操作记录配置界面
    /// </summary>
    public partial class OperationRecordView : UserControl, ILocator
    {
        /// <summary>
        /// 操作记录定位
        /// </summary>
        Action<OperationRecordWindow, OperationRecordComponent> SingleLocate;

        /// <summary>
        /// 重载
        /// </summary>
        public OperationRecordView() { InitializeComponent(); }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="function"></param>
        /// <param name="action"></param>
        public OperationRecordView(Func<OperationRecordEntityInfo> function, Action<OperationRecordWindow, OperationRecordComponent> action)
            : this()
        {            
            // Each language change swaps in a whole new tree model returned by function instead of
            // updating the existing nodes.
            _languageComboBox.SelectedLanguageIdChanged += (sender, e) =>
            {                
                this._tree.Model = function();
            };
            // Read by TreeList_SelectionChanged; it stays null when the parameterless constructor
            // is used, and selections are then ignored.
            SingleLocate = action;
        }

        /// <summary>
        /// Console tree selection changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        public void TreeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tree = sender as Torvoto.Controls.TreeList.TreeList;
            if (tree != null && tree.SelectedItem != null)
            {
                var treeNode = tree.SelectedItem as Torvoto.Controls.TreeList.TreeNode;
                OperationRecordWindow SingeleOperationRecordWindow = null;
                OperationRecordComponent SingleOperationRecordComponent = null;
                // A window node gives (window, null). A component node gives (component, the
                // window tagged on its parent node). Any other tag gives (null, null), and the
                // callback still runs with both values null.
                if (treeNode.Tag is OperationRecordWindow)
                {
                    SingeleOperationRecordWindow = treeNode.Tag as OperationRecordWindow;
                }
                else if (treeNode.Tag is OperationRecordComponent)
                {
                    SingleOperationRecordComponent = treeNode.Tag as OperationRecordComponent;
                    SingeleOperationRecordWindow = treeNode.Parent.Tag as OperationRecordWindow;
                }
                if (SingleLocate != null)
                    SingleLocate(SingeleOperationRecordWindow, SingleOperationRecordComponent);
            }

        }

        /// <summary>
        /// Locate the specified locatingContext.
        /// </summary>
        /// <param name="locatingContext">Locating context.</param>
        /// <param name="token">Token.</param>
        /// <param name="errorCallback">Error callback.</param>
        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // The lambda builds the frame-to-element map only when LocatingHelper calls it. It
            // pairs the sign-address frame with SignAddress and the db-operation frame with
            // DbOperationView.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                return new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {
                        ExtendedPropertyLocationTable.SignAddress, SignAddress
                    },
                    {
                        ExtendedPropertyLocationTable.DbOperation, DbOperationView
                    }
                };
            });
        }
    }
}
