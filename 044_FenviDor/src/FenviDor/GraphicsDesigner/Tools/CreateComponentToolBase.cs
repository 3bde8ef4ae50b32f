/*
 * Creates a design item through the inherited creation step, then asks the subclass's CreateModel
 * for a model graphic and registers that graphic as a root graphic paired with the new item. The
 * graphic registry and the ID generator both come from the services of the workbench's active
 * graphics view, not from the context passed to CreateItem.
 */
using System;

using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    public abstract class CreateComponentToolBase<T> : CreateComponentTool
    {
        protected abstract IGraphic CreateModel();

        protected override DesignItem CreateItem(DesignContext context)
        {
            DesignItem createdItem = base.CreateItem(context);
            IGraphic graphic = CreateModel();
            ServiceContainerExtension.GetRootGraphicRegistry(GetGraphicsViewContent().DesignContext.Services).RegisterRootGraphic(graphic, createdItem);

            return createdItem;
        }

        protected int GenerateComponentId(Type modelType)
        {
            return ServiceContainerExtension.GetComponentIdGenerator(GetGraphicsViewContent().DesignContext.Services).GenerateId(modelType);
        }

        private IGraphicsViewContent GetGraphicsViewContent()
        {
            IGraphicsViewContent content = WorkbenchSingleton.Workbench.ActiveViewContent as IGraphicsViewContent;

            // Reached when no view is active or the active view is not a graphics view, so both
            // CreateItem and GenerateComponentId fail in that state.
            if (content == null) throw new ArgumentNullException("content");

            return content;
        }
    }
}
