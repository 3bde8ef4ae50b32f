/*
 * Gives the designer's ServiceContainer one typed accessor per service it relies on, so callers
 * write container.GetUndoService() instead of repeating the generic lookup. Each accessor is a
 * one-line forward to GetRequiredService with a fixed type argument and caches, creates or
 * registers nothing. A service must therefore be registered in the container before its accessor
 * is called. The container holds all shared state, and these methods only read it, in any order.
 */
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using FenviDor.GraphicsDesigner;
using ColorTargets;
using ComponentLocking;
using DesignerCommands;
using DesignItemAccess;
using DesignModel;
using DesignSurfaceSetup;
using FontFamilyEditing;
using FontSizeEditing;
using GraphicsDesignBinding;
using GraphicsSelectionLocking;
using HmiProjectAccess;
using ItemCollections;
using RectangleGestures;
using ScrollTracking;

namespace FenviDor.GraphicsDesigner
{
    /// <summary>
    /// Static so its methods can be extension methods; five accessors are public for other
    /// assemblies, the rest stay internal to this one.
    /// </summary>
    public static class ServiceContainerExtension
    {
        /// <summary>
        /// The lookup is keyed only by the generic type argument. What each accessor returns is set
        /// by that type, whatever the method's name says, so renaming a method changes nothing at
        /// run time.
        /// </summary>
        internal static SelectionLockTracker GetCoreService(this ServiceContainer container)
        {
            // GetRequiredService raises an exception when no instance of the type is registered
            // rather than returning null, so callers need no null check.
            return container.GetRequiredService<SelectionLockTracker>();
        }

        internal static SelectionHelper GetRootService(this ServiceContainer container)
        {
            return container.GetRequiredService<SelectionHelper>();
        }

        internal static IEditSelectionService GetEditSelectionService(this ServiceContainer container)
        {
            return container.GetRequiredService<IEditSelectionService>();
        }

        internal static UndoService GetUndoService(this ServiceContainer container)
        {
            return container.GetRequiredService<UndoService>();
        }

        /// <summary>
        /// Public, unlike the accessors above it, so code outside this assembly can reach the
        /// graphics provider through the container.
        /// </summary>
        public static IGraphicsProvider GetGraphicsProvider(this ServiceContainer container)
        {
            return container.GetRequiredService<IGraphicsProvider>();
        }

        internal static IRootGraphicRegistry GetRootGraphicRegistry(this ServiceContainer container)
        {
            return container.GetRequiredService<IRootGraphicRegistry>();
        }

        internal static IGraphicBinder GetGraphicBinder(this ServiceContainer container)
        {
            return container.GetRequiredService<IGraphicBinder>();
        }

        internal static IGraphicsLayerService GetGraphicsLayerService(this ServiceContainer container)
        {
            return container.GetRequiredService<IGraphicsLayerService>();
        }

        internal static IComponentIdGenerator GetComponentIdGenerator(this ServiceContainer container)
        {
            return container.GetRequiredService<IComponentIdGenerator>();
        }

        internal static IItemCollectionHandler GetDocumentService(this ServiceContainer container)
        {
            return container.GetRequiredService<IItemCollectionHandler>();
        }

        public static IGroupSelectionService GetGroupSelectionService(this ServiceContainer container)
        {
            // Inside this namespace, Services resolves to FenviDor.GraphicsDesigner.Services. This
            // pins the lookup key to that IGroupSelectionService even if an imported namespace
            // declares a type of the same name.
            return container.GetRequiredService<Services.IGroupSelectionService>();
        }

        internal static ObraFenItemProvider GetSelectionSourceService(this ServiceContainer container)
        {
            return container.GetRequiredService<ObraFenItemProvider>();
        }

        internal static IGroupGraphicRegistry GetGroupGraphicRegistry(this ServiceContainer container)
        {
            return container.GetRequiredService<IGroupGraphicRegistry>();
        }

        public static IGraphicsSelectionService GetGraphicsSelectionService(this ServiceContainer container)
        {
            return container.GetRequiredService<IGraphicsSelectionService>();
        }

        /// <summary>
        /// The return type and the key both use the GraphicsDesign prefix, which resolves to
        /// FenviDor.GraphicsDesign, so they name the same interface and the result needs no cast.
        /// </summary>
        public static GraphicsDesign.GraphicsClipboard.IGraphicsClipboard GetGraphicsClipboard(this ServiceContainer container)
        {
            return container.GetRequiredService<GraphicsDesign.GraphicsClipboard.IGraphicsClipboard>();
        }

        internal static IRectangleGesture GetPropertyService(this ServiceContainer container)
        {
            return container.GetRequiredService<IRectangleGesture>();
        }

        internal static ComponentLockManager GetTransactionService(this ServiceContainer container)
        {
            return container.GetRequiredService<ComponentLockManager>();
        }

        internal static SurfaceInitializer GetResourceService(this ServiceContainer container)
        {
            return container.GetRequiredService<SurfaceInitializer>();
        }

        /// <summary>
        /// Keyed by the concrete class GraphicModelHolder rather than an interface, so the instance
        /// must have been added to the container under that class as its key.
        /// </summary>
        internal static GraphicModelHolder GetLayoutService(this ServiceContainer container)
        {
            return container.GetRequiredService<GraphicModelHolder>();
        }

        internal static FontFamilyEditor GetBindingService(this ServiceContainer container)
        {
            return container.GetRequiredService<FontFamilyEditor>();
        }

        internal static FontSizeEditor GetFontSizeEditor(this ServiceContainer container)
        {
            return container.GetRequiredService<FontSizeEditor>();
        }

        internal static PreviewFontColorService GetNotificationService(this ServiceContainer container)
        {
            return container.GetRequiredService<PreviewFontColorService>();
        }

        internal static ProjectAccessor GetStorageService(this ServiceContainer container)
        {
            return container.GetRequiredService<ProjectAccessor>();
        }

        internal static ScrollViewerBehavior GetSerializationService(this ServiceContainer container)
        {
            return container.GetRequiredService<ScrollViewerBehavior>();
        }

        internal static ObraFenerCommands GetCommandService(this ServiceContainer container)
        {
            return container.GetRequiredService<ObraFenerCommands>();
        }

        /// <summary>
        /// Public so code in other assemblies can read or adjust designer options through the same
        /// container.
        /// </summary>
        public static DesignerOptions GetDesignerOptions(this ServiceContainer container)
        {
            return container.GetRequiredService<DesignerOptions>();
        }

        internal static IGraphicsDesignContext GetDesignContext(this ServiceContainer container)
        {
            // Like every accessor here, this fails when it is called, not when the container is
            // set up, if the design context was never registered.
            return container.GetRequiredService<IGraphicsDesignContext>();
        }
    }
}
