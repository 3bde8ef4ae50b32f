/*
 * Exposes the clipboard and the project context as typed properties. Each read resolves the
 * service again through GetRequiredService, and because the constructor is protected, only
 * subclasses can create this provider.
 */
using System.Diagnostics.CodeAnalysis;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.GraphicsDesign.GraphicsClipboard;

namespace FenviDor.GraphicsDesign.Services
{
    public abstract class GraphicsDesignServiceProvider : ServiceProviderBase
    {
        [NotNull]
        public IGraphicsClipboard GraphicsClipboard { get { return GetRequiredService<IGraphicsClipboard>(); } }

        [NotNull]
        public IProjectContextProvider ProjectContextProvider { get { return GetRequiredService<IProjectContextProvider>(); } }
        protected GraphicsDesignServiceProvider()
        {
        }
    }
}
