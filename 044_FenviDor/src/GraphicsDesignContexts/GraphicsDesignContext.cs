/*
 * Bundles a design context, its design surface and a service container built over the context's
 * own services into one IGraphicsDesignContext object. The constructor rejects null arguments
 * before assigning anything, then sets all three properties, which stay read-only from outside
 * afterwards.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;


namespace GraphicsDesignContexts
{
    class GraphicsDesignContext : IGraphicsDesignContext
    {
        GraphicsDesignServiceContainer services;
        public GraphicsDesignServiceContainer Services
        {
            get
            {
                return services;
            }

            private set { services = value; }
        }

        public DesignSurface DesignSurface
        {
            get;
            private set;
        }

        public DesignContext
            DesignContext { get; private set; }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GraphicsDesignContext([NotNull] DesignContext designContext, [NotNull] DesignSurface designSurface)
        {
            // These checks must come first because the service container below reads
            // designContext.Services; without them a null context would surface as a
            // NullReferenceException rather than an ArgumentNullException naming the parameter.
            if (designContext == null)
            {
                throw new System.ArgumentNullException("designContext");
            }

            if (designSurface == null)
            {
                throw new System.ArgumentNullException("designSurface");
            }

            Services = new JBP8X8woSIIRVkyZPDk.DesignServiceContainer(designContext.Services);
            DesignContext = designContext;
            DesignSurface = designSurface;
        }
    }
}
