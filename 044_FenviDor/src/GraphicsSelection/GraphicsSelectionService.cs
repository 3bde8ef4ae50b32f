/*
 * Selects a graphic in the designer. It first maps the graphic to its DesignItem through the
 * graphics provider. An ordinary item replaces the whole selection. For an item inside a
 * multi-value item, the parent becomes the selection and the group selection service picks the
 * child within it. When isAdd is set, the item's settings are opened at the end.
 */
using System;
using System.Windows;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;

using ICSharpCode.WpfDesign;


namespace GraphicsSelection
{
    /// <summary>
    /// 图形选择服务类
    /// </summary>
    internal partial class GraphicsSelectionService
        : IGraphicsSelectionService
    {
        #region Fields

        /// <summary>
        /// The field is stored as object, so each use casts it back to DesignContext.
        /// </summary>
        private readonly object context;

        #endregion

        #region Constructors

        /// <summary>
        /// 基础构造
        /// </summary>
        /// <param name="context">上下文</param>
        public GraphicsSelectionService(
            DesignContext context)
        {
            // This runs before the null check, so it still runs when the constructor then throws
            // for a null context.
            InitGraphicsSelectionService();
            if (context == null)
                throw new ArgumentNullException("context");
            this.context = context;
        }

        #endregion

        #region Operation

        public void SelectGraphics(IGraphic graphic, bool isAdd, bool bringIntoView)
        {
            // A graphic that has no design item leaves the selection unchanged. It also skips the
            // settings step below.
            DesignItem designItem =
                ((DesignContext)context).Services.GetGraphicsProvider().GetDesignItem(graphic);
            if (designItem == null)
                return;

            IGroupSelectionService groupSelectionService =
                ((DesignContext)context).Services.GetGroupSelectionService();
            // The selection is cleared with null first and then set to only this item.
            if (!ItemHelper.IsMultiValueItem(designItem))
            {
                ((DesignContext)context).Services.Selection.
                    SetSelectedComponents(null);
                ((DesignContext)context).Services.Selection.
                    SetSelectedComponents(new DesignItem[] { designItem });
                if (bringIntoView)
                    ViewportHelper.BringIntoView(designItem, Constants.BringIntoViewMargin);
            }
            else
            {
                // If the item has no multi-value parent, nothing is selected here. The settings
                // step below still runs.
                DesignItem parentDesignItem = (DesignItem)ItemHelper.GetParentMultiValueItem(designItem);
                if (parentDesignItem != null)
                {
                    ((DesignContext)context).Services.Selection.
                        SetSelectedComponents(new DesignItem[] { parentDesignItem });
                    // A child that is already group-selected is brought into view even when
                    // bringIntoView is false. Otherwise the flag is passed on to the group
                    // selection.
                    if (groupSelectionService.IsComponentSelected(designItem))
                        ViewportHelper.BringIntoView(designItem, Constants.BringIntoViewMargin);
                    else
                        groupSelectionService.SetSelectedComponent(designItem, bringIntoView);
                }
            }

            // Settings open for both branches above, but never for group items.
            if (isAdd && !designItem.IsGroupItem())
                SettingOperation.ShowSetting(designItem, null);
        }

        #endregion
    }
}
