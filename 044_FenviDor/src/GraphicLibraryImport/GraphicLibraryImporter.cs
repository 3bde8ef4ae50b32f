/*
 * Imports library graphics referenced by a set of graphics into the project and repoints those
 * references to the imported copies. A descriptor provider yields each graphic's Guid-valued
 * properties. These are grouped by value, so each distinct Guid is resolved once. Each Guid is
 * looked up through the library addition and imported into the project; if the import returns
 * null, the project's existing vector graphic is fetched instead. Every property in the group is
 * then set to the resulting graphic's Id.
 */
namespace GraphicLibraryImport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PasteOperations;

    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
    using FenviDor.Hmi.Descriptor;
    using FenviDor.Hmi.GraphLibrary;

    internal class GraphicLibraryImporter : OperationBase
    {
        private readonly IEnumerable<IGraphic> mGraphics;
        private readonly IGraphLibraryAddition graphLibraryAddition;
        private readonly IProjectGraphLibraryService geProjectGraphLibraryService;
        private readonly IPropertiesDescriptorProvider<Guid> graphLibraryDescriptorProvider;

        #region Constructors and Destructors

        public GraphicLibraryImporter(
            [NotNull] IEnumerable<IGraphic> graphics, 
            [NotNull] IGraphLibraryAddition graphLibraryAddition, 
            [NotNull] IProjectGraphLibraryService graphLibraryService, 
            [NotNull] IPropertiesDescriptorProvider<Guid> graphLibraryDescriptorProvider)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (graphLibraryAddition == null)
            {
                throw new ArgumentNullException("graphLibraryAddition");
            }

            if (graphLibraryService == null)
            {
                throw new ArgumentNullException("graphLibraryService");
            }

            if (graphLibraryDescriptorProvider == null)
            {
                throw new ArgumentNullException("graphLibraryDescriptorProvider");
            }

            this.mGraphics = graphics;
            this.graphLibraryAddition = graphLibraryAddition;
            geProjectGraphLibraryService = graphLibraryService;
            this.graphLibraryDescriptorProvider = graphLibraryDescriptorProvider;
        }

        #endregion

        protected override void Execute()
        {
            // Flattens the properties of every descriptor and groups them by current value. For
            // example, properties holding A, A and B give two groups, so A is imported once and
            // written back to both holders.
            var graphIds = 
                from descriptor in from g in this.mGraphics select this.graphLibraryDescriptorProvider.GetDescriptor(g)
                from val in descriptor.GetProperties()
                group val by val.GetValue();

            foreach (var val in graphIds)
            {
                Guid key = val.Key;
                // Properties holding the empty Guid are left unchanged.
                if (key == Guid.Empty)
                {
                    continue;
                }

                var graph = this.graphLibraryAddition.GetGraph(key);

                if (graph == null)
                {
                    continue;
                }

                var graphic = this.geProjectGraphLibraryService.Import(graph) ?? this.geProjectGraphLibraryService.GetVectorGraphic(key);

                if (graphic == null)
                {
                    // This returns from Execute rather than moving to the next group, so any
                    // remaining groups keep their old values.
                    return;
                }

                foreach (var p in val)
                {
                    p.SetValue(graphic.Id);
                }
            }
        }
    }
}
