/*
 * Keeps group-selection adorners in step with the group selection service. Initialization
 * subscribes to the service's SelectionChanged event. Each change reapplies extensions to the old
 * and new items, and ShouldApplyExtensions then asks the service whether each item is selected.
 */
namespace GroupSelectionServers
{
    using ICSharpCode.WpfDesign.Extensions;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Services;
    using ICSharpCode.WpfDesign;
    using System;

    /// <summary>
    /// 组对象选中扩展服务器
    /// </summary>
    internal class GroupSelectionExtensionServer : DefaultExtensionServer
    {
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnInitialized()
        {
            // The base initialization runs first so that Services is ready before the group
            // selection service is looked up.
            base.OnInitialized();

            var groupSelectionService = this.Services.GetGroupSelectionService();
            // If the service is missing, initialization fails at once rather than leaving the
            // server without updates.
            if (groupSelectionService == null)
                throw new ArgumentNullException("service");

            groupSelectionService.SelectionChanged += this.OnSelectionChanged;
        }

        /// <summary>
        /// 选中的Item变化后
        /// </summary>
        private void OnSelectionChanged(object sender, GroupSelectionChangedEventArgs e)
        {
            // Both items are passed so the adorners on the item that was deselected are removed
            // and those on the newly selected item are added.
            base.ReapplyExtensions(new DesignItem[] { e.OldDesignItem, e.NewDesignItem });
        }

        /// <summary>
        /// 是否应用此扩展
        /// </summary>
        public override bool ShouldApplyExtensions(DesignItem item)
        {
            // The service is looked up again on each call and is not cached, and this call fails
            // the same way if it is missing.
            var groupSelectionService = this.Services.GetGroupSelectionService();
            if (groupSelectionService == null)
                throw new ArgumentNullException("service");

            return groupSelectionService.IsComponentSelected(item);
        }
    }
}
