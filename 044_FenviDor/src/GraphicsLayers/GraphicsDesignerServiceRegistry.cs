/*
 * Supports a WPF graphics designer with three small services. The layer service computes and
 * assigns Panel.ZIndex stacking order for design items, always skipping the design context's root
 * item. It rereads the provider's items on every call, so results track the current item set, and
 * it caches nothing but its two constructor dependencies. The project context provider resolves
 * the open HMI project from the static project service and throws when it cannot. ModelHolder
 * wraps a graphic container model that cannot be null.
 */
using System.Runtime.CompilerServices;
using System;
using System.Linq;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.Services;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Project;
using FenviDor.Project;

namespace GraphicsLayers
{
    internal class GraphicsLayerService : IGraphicsLayerService
    {
        private readonly DesignContext _designContext;
        private readonly IGraphicsProvider _graphicsProvider;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GraphicsLayerService(IGraphicsProvider graphicsProvider, DesignContext context)
        {
            if (graphicsProvider == null) throw new ArgumentNullException("graphicsProvider");
            if (context == null) throw new ArgumentNullException("context");

            _graphicsProvider = graphicsProvider;
            _designContext = context;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetZIndex(DesignItem designItem)
        {
            // Puts the item one above the current top. For example, with other z-indices 0, 2 and
            // 5 it gets 6. With no non-root items the maximum is 0, so it gets 1. If the item is
            // already among the provider's items, its own value counts toward the maximum.
            var zIndex = GetMaxZIndex() + 1;

            designItem.SetValue(Panel.ZIndexProperty, zIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetMaxZIndex()
        {
            // Casting to int? makes Max return null instead of throwing on an empty sequence, and
            // GetValueOrDefault turns that null into 0.
            return _graphicsProvider.DesignItems.Where(t => t != _designContext.RootItem).Max(t => (int?)t.GetValue(Panel.ZIndexProperty)).GetValueOrDefault();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetMinZIndex()
        {
            return _graphicsProvider.DesignItems.Where(t => t != _designContext.RootItem).Min(t => (int?)t.GetValue(Panel.ZIndexProperty)).GetValueOrDefault();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DesignItem GetItemAbove(DesignItem designItem)
        {
            // Items are sorted ascending by GetZIndex, and OrderBy keeps provider order for ties.
            // If designItem is absent, IndexOf gives -1, so index is 0 and the lowest item is
            // returned.
            var list = _graphicsProvider.DesignItems.Where(t => t != _designContext.RootItem).OrderBy(t => t.GetZIndex()).ToList();
            var index = list.IndexOf(designItem) + 1;
            return index < list.Count ? list[index] : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DesignItem GetItemBelow(DesignItem designItem)
        {
            var list = _graphicsProvider.DesignItems.Where(t => t != _designContext.RootItem).OrderBy(t => t.GetZIndex()).ToList();
            // Returns null for the lowest item, and also when designItem is absent, since -1 minus
            // 1 gives -2.
            var index = list.IndexOf(designItem) - 1;
            return index >= 0 ? list[index] : null;
        }
    }
}

namespace ProjectContexts
{
    internal class ProjectContextProvider : IProjectContextProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProjectContextProvider()
        {
        }

        public IHmiProject ProjectContext {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // The project is checked before its context, so the two messages distinguish "no
                // project open" from "project whose context is null". The final cast throws
                // InvalidCastException if the context is not an IHmiProject.
                if (FsProjectService.CurrentProject == null) {
                    throw new System.InvalidOperationException("当前工程未打开。");
                }

                var currentProject = FsProjectService.CurrentProject.ProjectContext;
                if (currentProject == null) {
                    throw new System.InvalidOperationException("当前工程上下文为null。");
                }

                return (IHmiProject)currentProject;
            }
        }
    }
}

namespace GraphicContainerModels
{
    internal class ModelHolder
    {
        private readonly IGraphicContainer _dataContext;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModelHolder(IGraphicContainer model)
        {
            // Rejecting null here means Model never returns null.
            if (model == null) {
                throw new ArgumentNullException("model");
            }

            _dataContext = model;
        }

        public IGraphicContainer Model {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dataContext; }
        }
    }
}
