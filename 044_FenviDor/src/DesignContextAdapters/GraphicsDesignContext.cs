using FenviDor.GraphicsDesign.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

namespace DesignContextAdapters
{
    using System;

    using DesignServices.Container;
    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;

    /// <summary>
    /// Properties have private setters, so each instance keeps its context and surface for life.
    /// </summary>
    internal class GraphicsDesignContext : IGraphicsDesignContext
    {
        #region Public Properties

        /// <summary>Gets registered services.</summary>
        /// <value>The services.</value>
        public GraphicsDesignServiceContainer Services { get; private set; }

        /// <summary>Gets the design surface used with this context.</summary>
        /// <value>The design surface.</value>
        public DesignSurface DesignSurface { get; private set; }

        #endregion // Public Properties

        #region Public Constructors

        /// <summary>
        /// Creates a new GraphicsDesignContext
        /// </summary>
        /// <param name="designContext">Design context being used.</param>
        /// <param name="designSurface">Design Surface being used.</param>
        public GraphicsDesignContext([NotNull] DesignContext designContext, [NotNull] DesignSurface designSurface)
        {
            // Both arguments are checked before any property is set, so a null argument throws
            // before the context is half-built.
            if (designContext == null) throw new ArgumentNullException(nameof(designContext));
            if (designSurface == null) throw new ArgumentNullException(nameof(designSurface));
            // The container is built from the context's own services, so lookups go through the
            // same context that DesignContext exposes.
            Services = new DesignServiceContainer(designContext.Services);
            DesignContext = designContext;
            DesignSurface = designSurface;
        }

        #endregion // Public Constructors

        /// <summary>
        /// Set only in the constructor after the null check, so this is never null for a
        /// constructed instance.
        /// </summary>
        public DesignContext DesignContext { get; private set; }
    }
}
