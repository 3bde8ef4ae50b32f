/*
 * Exposes the clipboard and project-context services as typed properties, each fetched through the
 * base GetRequiredService with a null argument on every read instead of being cached.
 */
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Services;
using FenviDor.GraphicsDesign.GraphicsClipboard;

namespace FenviDor.GraphicsDesign.Services
{
    public abstract class GraphicsDesignServiceProvider : ServiceProviderBase
    {
        [NotNull]
        public IGraphicsClipboard GraphicsClipboard
        {
            get { return GetRequiredService<IGraphicsClipboard>(null); }
        }

        [NotNull]
        public IProjectContextProvider ProjectContextProvider
        {
            get { return GetRequiredService<IProjectContextProvider>(null); }
        }
    }
}
