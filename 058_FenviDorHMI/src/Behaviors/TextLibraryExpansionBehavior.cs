/*
 * Restores and records which rows of a DataGrid show their row details, keyed by the text item Id
 * of each row's FakeTextItemInfo. The settings object is read from the attached Settings property
 * on the grid itself. When a row loads, a stored expansion opens its details, and when a row's
 * details visibility changes later, the new state is written back. A flag set around the restoring
 * assignment keeps that restore from being recorded as a change.
 */
using FenviDor.Services.Fs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace FenviDor.HMI.Behaviors
{
    // 文本数据表展开行计录行为类
    internal class TextLibraryExpansionBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Registered as an attached property, and both handlers read it from the associated
        /// DataGrid, so it must be set on the grid; with no value both handlers do nothing.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.RegisterAttached("Settings", typeof(ITextLibraryExpansionSettings), typeof(TextLibraryExpansionBehavior), new FrameworkPropertyMetadata(null));

        // 获取对象的展开设置接口值
        public static ITextLibraryExpansionSettings GetSettings(DependencyObject obj)
        {
            return (ITextLibraryExpansionSettings)obj.GetValue(SettingsProperty);
        }

        // 设置对象的展开设置接口值
        public static void SetSettings(DependencyObject obj, ITextLibraryExpansionSettings value)
        {
            obj.SetValue(SettingsProperty, value);
        }
        // 表示是否正在加载行
        private bool _loadingRow;

        // 重写附加时执行的操作
        protected override void OnAttached()
        {
            base.OnAttached();
            // 添加行加载事件处理方法
            AssociatedObject.LoadingRow += AssociatedObject_LoadingRow;
            // 添加行详细信息可见性改变事件处理方法
            AssociatedObject.RowDetailsVisibilityChanged += AssociatedObject_RowDetailsVisibilityChanged;
        }

        // 重写脱离时执行的操作
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // 移除行加载事件处理方法
            AssociatedObject.LoadingRow -= AssociatedObject_LoadingRow;
            // 移除行详细信息可见性改变事件处理方法
            AssociatedObject.RowDetailsVisibilityChanged -= AssociatedObject_RowDetailsVisibilityChanged;
        }

        // 行加载事件处理方法
        private void AssociatedObject_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            LoggingService.Debug("AssociatedObject_LoadingRow");
            // 获取展开设置
            var settings = GetSettings(AssociatedObject);
            if (settings == null)
            {
                return;
            }

            // 获取假文本项信息
            var item = e.Row.Item as FakeTextItemInfo;
            if (item == null)
            {
                return;
            }
            // 如果不是展开的文本项就中止方法
            if (!settings.IsExpansion(item.TextItemInfo.Id))
            {
                // Rows not recorded as expanded are left as they are; nothing collapses them here.
                return;
            }

            // 行加载标志设置为真
            _loadingRow = true;
            // 行详细信息可见性设置为可见（显示行的详细信息）
            e.Row.DetailsVisibility = Visibility.Visible;
            // 行加载标志设置为假
            _loadingRow = false;
        }

        // 行详细信息可见性改变事件处理方法
        private void AssociatedObject_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            // 如果正在加载行就中止方法
            if (_loadingRow)
            {
                // Skips a change raised during the restoring assignment in
                // AssociatedObject_LoadingRow, so state that came from the settings is not written
                // back to them.
                return;
            }
            // 获取展开设置
            var settings = GetSettings(AssociatedObject);
            if (settings == null)
            {
                return;
            }
            // 获取假文本项信息
            var item = e.Row.Item as FakeTextItemInfo;
            if (item == null)
            {
                return;
            }
            // 设置展开设置的项值（是否是展开的）
            settings.SetExpansion(item.TextItemInfo.Id, e.Row.DetailsVisibility == Visibility.Visible);
        }
    }
}
