/*
 * Limits extensions from providers bound to this server to design items the group selection
 * service reports as selected. On initialization it subscribes to the service's SelectionChanged
 * event. Each change reapplies extensions to the previous and new item, so the old item loses its
 * adorners and the new one gains them.
 */
using System;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Services;

namespace GroupSelectionServers
{
    internal class GroupSelectionExtensionServer : DefaultExtensionServer
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            var service = Services.GetGroupSelectionService();
            // A missing service surfaces as an ArgumentNullException naming "service", here and in
            // ShouldApplyExtensions alike.
            if( service == null)
            {
                throw new ArgumentNullException("service");
            }
            service.SelectionChanged += OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender,GroupSelectionChangedEventArgs e)
        {
            ReapplyExtensions(new DesignItem[] { e.OldDesignItem, e.NewDesignItem });
        }

        public override bool ShouldApplyExtensions(DesignItem designItem)
        {
            var service = Services.GetGroupSelectionService();
            if(service==null)
            {
                throw new ArgumentNullException("service");
            }
            return service.IsComponentSelected(designItem);
        }
    }
}
