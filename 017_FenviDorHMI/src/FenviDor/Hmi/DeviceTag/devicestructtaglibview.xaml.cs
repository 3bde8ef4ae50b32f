/*
 * Forwards grid selections to the view model, which each handler reads from DataContext. A tag
 * list selection sets SelectedTag. A details selection sets SelectedTagDetails; in manager mode it
 * also records, once per element Id and Index, a copy of that element in ChangedTagDetails, and in
 * picker mode it focuses the grid and scrolls to the row.
 */
using System.Windows.Controls;
using FenviDor.Hmi.Models.DeviceTag;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// DeviceStructTagLibView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceStructTagLibView
    {
        #region 成员变量

        /// <summary>
        /// Static, so shared by all instances of this view; each handler reassigns it from
        /// DataContext before use.
        /// </summary>
        private static DeviceStructTagLibViewModel vm;

        #endregion

        #region 方法
        public DeviceStructTagLibView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设备变量列表当前行选择变量后触发
        /// </summary>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm  = this.DataContext as DeviceStructTagLibViewModel;
            object item = TagList.SelectedItem;
            // 当选中item且vm不为空的情况下
            if (item != null && vm != null)
            {
                // A null selection is ignored, so clearing the grid keeps the previous
                // SelectedTag.
                vm.SelectedTag = item as DeviceStructTagItemUIData;
                TagList.Focus();
                TagList.ScrollIntoView(item);
            }
        }

        /// <summary>
        /// 选中变量的元素集合当前行变化时触发
        /// </summary>
        private void TagItemDetailsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm = this.DataContext as DeviceStructTagLibViewModel;

            object item = TagDetails.SelectedItem;

            if (item != null && vm != null)
            {
                vm.SelectedTagDetails = item as DeviceStructTagArrayItemData;

                // 如果是保存按钮显示
                if (vm.IsSaveBtnVisiable)
                {
                    // 记录修改的值
                    if (vm.SelectedTagDetails != null && vm.ChangedTagDetails.FindIndex(tagDetail =>
                            tagDetail.Id == vm.SelectedTagDetails.Id && tagDetail.Index == vm.SelectedTagDetails.Index) < 0)
                    {
                        // The copy captures Name and Comments at the first selection; later
                        // selections of the same Id and Index add nothing and do not overwrite it.
                        vm.ChangedTagDetails.Add(new DeviceStructTagArrayItemData { Id = vm.SelectedTagDetails.Id, 
                            Index = vm.SelectedTagDetails.Index, Name = vm.SelectedTagDetails.Name, Comments = vm.SelectedTagDetails.Comments });
                    }
                }
                // 选择按钮显示
                else
                {
                    // Picker mode only; in manager mode the grid is neither refocused nor
                    // scrolled.
                    TagDetails.Focus();
                    TagDetails.ScrollIntoView(item);
                }
            }
        }
        #endregion
    }
}
