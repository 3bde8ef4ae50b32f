/*
 * Selects the design item behind a graphic and can open its settings. SelectGraphics looks up the
 * design item through the graphics provider. A grouped item puts its group ancestor in the main
 * selection and the item itself in the group selection service. An ungrouped item becomes the only
 * main selection.
 */
using System;
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using GroupGraphicsCommands;

namespace GraphicsSelection {
  partial class SelectionHandler : IGraphicsSelectionService {

    private readonly DesignContext designContext;

    partial void RegisterService(IGraphicsSelectionService service);

    /// <summary>
    /// RegisterService is a partial hook that runs before the null check; no half implements it,
    /// so it does nothing: the designer session registers this instance as the
    /// IGraphicsSelectionService of the design context.
    /// </summary>
    public SelectionHandler(DesignContext context) {
      RegisterService(this);
      if (context == null) {
        throw new ArgumentNullException("context");
      }

      designContext = context;
    }

    public void SelectGraphics(IGraphic graphic, bool showSetting, bool bringIntoView) {
      var services = designContext.Services;
      var designItem = services.GetGraphicsProvider().GetDesignItem(graphic);
      if (designItem == null) {
        return;
      }

      var groupSelectionService = services.GetGroupSelectionService();
      if (GroupElementsCommand.IsInGroup(designItem)) {
        var groupItem = GroupElementsCommand.FindGroupAncestor(designItem);
        // If no group ancestor is found, nothing is selected and the method goes on to the
        // settings step.
        if (groupItem != null) {
          services.Selection.SetSelectedComponents(new DesignItem[] { groupItem });
          // An item already selected in its group is only scrolled into view with the margin, even
          // when bringIntoView is false; otherwise the group service selects it and gets the flag.
          if (groupSelectionService.IsComponentSelected(designItem)) {
            MarginOperation.ApplyMargin(designItem, Constants.BringIntoViewMargin);
          } else {
            groupSelectionService.SetSelectedComponent(designItem, bringIntoView);
          }
        }
      } else {
        services.Selection.SetSelectedComponents(null);
        services.Selection.SetSelectedComponents(new DesignItem[] { designItem });
        if (bringIntoView) {
          MarginOperation.ApplyMargin(designItem, Constants.BringIntoViewMargin);
        }
      }

      if (!showSetting) {
        return;
      }

      // Group items never open settings, even when showSetting is true.
      if (designItem.IsGroupItem()) {
        return;
      }

      SettingOperation.ShowSetting(designItem, null);
    }
  }
}
