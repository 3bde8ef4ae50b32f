/*
 * Code-behind for the tag item grid, which scrolls the grid so the newly selected row is visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// DeviceTagItemView.xaml 的互動邏輯
    /// </summary>
    public partial class DeviceTagItemView
    {
        public DeviceTagItemView ()
        {
            InitializeComponent ();
        }


        void EventSetter_OnHandler ( object sender, SelectionChangedEventArgs e )
        {
            // A selection change to nothing has no row to scroll to, so the handler returns early.
            if ( RootDataGrid.SelectedItem == null )
                return;

            // 如果賦值的是SelectedItem，在選擇失去焦點的行時會發生錯誤
            RootDataGrid.ScrollIntoView ( RootDataGrid.SelectedItem );
        }
    }
}
