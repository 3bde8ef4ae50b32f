/*
 * Code-behind for the general operation log view that makes its main data grid reachable through
 * the locating system. Locate registers the grid under its location table identity, while GetChild
 * uses the recursive FindVisualChild search to reach the first ContentPresenter inside the grid
 * and then a TextBox named txt in that presenter's template.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 一般操作日志部件视图
    /// </summary>
    public partial class OperateLogNormalView : UserControl, ILocator
    {
        public OperateLogNormalView()
        {
            this.InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map from location identity to element is passed as a delegate, so it is built
            // only when the helper calls it; any new entry needs a matching identity in the
            // location table.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                                                                                             {
                                                                                                 {OperateLogNormalLocationTable.dgMain, dgMain},
                                                                                             });
        }

        public void GetChild()
        {
            DataGridRow row = (DataGridRow)dgMain.ItemContainerGenerator.ContainerFromItem(dgMain.SelectedItem);

            ContentPresenter presenter = this.FindVisualChild<ContentPresenter>(dgMain);
            var dt = presenter.ContentTemplate;
            var txt = dt.FindName("txt", presenter) as TextBox;
        }

        /// <summary>
        /// Depth-first search in child order: each child is tested before its own subtree, so the
        /// first match in preorder wins, and null comes back when no descendant has the requested
        /// type.
        /// </summary>
        private TChildType FindVisualChild<TChildType>(DependencyObject obj)
            where TChildType : DependencyObject
        {
            for (var i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is TChildType)
                {
                    return child as TChildType;
                }
                else
                {
                    TChildType childOfChild = FindVisualChild<TChildType>(child);
                    if (childOfChild != null) return childOfChild;
                }
            }
            return null;
        }
    }
}
