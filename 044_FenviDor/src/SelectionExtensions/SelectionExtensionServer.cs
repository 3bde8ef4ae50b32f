/*
 * Extension server that applies its extensions only to design items that are currently selected in
 * the edit selection service. It reapplies them whenever that selection changes.
 */
using System;
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesigner.Presentation;

namespace SelectionExtensions
{
	/// <summary>
	/// Server for selection extensions
	/// </summary>
	class SelectionExtensionServer : DefaultExtensionServer
	{
		protected override void OnInitialized()
		{
			base.OnInitialized();

            var editSelectionService = Services.GetEditSelectionService();
            // Fails at initialization if no edit selection service is registered. The exception
            // names "service", not the variable.
            if (editSelectionService == null) throw new ArgumentNullException("service");
			editSelectionService.SelectionChanged += new EventHandler<EditSelectionChangedEventArgs>(service_SelectionChanged);
		}

		/// <summary>
		/// Both the old and the new item are reapplied, so one loses its extensions and the other
		/// gains them.
		/// </summary>
		void service_SelectionChanged(object sender, EditSelectionChangedEventArgs e)
		{
			// The selection changed. Ask all affected items to permform reevaluation.
			// Re - evaluation will call the ShouldApplyExtensions method.
            ReapplyExtensions(new[] { e.OldDesignItem, e.NewDesignItem });
		}

		public override bool ShouldApplyExtensions(DesignItem item)
		{
            var editSelectionService = Services.GetEditSelectionService();
            if (editSelectionService == null) throw new ArgumentNullException("service");

            // The answer depends only on the selection at the moment of the call.
            return editSelectionService.IsComponentSelected(item);
		}
	}
}
