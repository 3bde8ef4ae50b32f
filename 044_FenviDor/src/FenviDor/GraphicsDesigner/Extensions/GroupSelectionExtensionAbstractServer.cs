/*
 * Applies extensions only to design items that the group selection service reports as selected. On
 * initialization it subscribes to that service's selection changes. On each change it re-evaluates
 * extensions for the previous and the new item, so the first loses them and the second gains them.
 * Both paths throw ArgumentNullException when the service cannot be obtained.
 */
using System;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Services;

namespace FenviDor.GraphicsDesigner.Extensions
{
    class GroupSelectionExtensionAbstractServer : DefaultExtensionServer
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            IGroupSelectionService selectionService = Services.GetGroupSelectionService();
            if (selectionService == null) throw new ArgumentNullException("service");
            selectionService.SelectionChanged += new EventHandler<GroupSelectionChangedEventArgs>(OnGroupSelectionChanged);
        }

        private void OnGroupSelectionChanged(object sender, GroupSelectionChangedEventArgs e)
        {
            base.ReapplyExtensions(new DesignItem[] { e.OldDesignItem, e.NewDesignItem });
        }

        public override bool ShouldApplyExtensions(DesignItem item)
        {
            IGroupSelectionService selectionService = Services.GetGroupSelectionService();
            if (selectionService == null) throw new ArgumentNullException("service");
            return selectionService.IsComponentSelected(item);
        }
    }
}
