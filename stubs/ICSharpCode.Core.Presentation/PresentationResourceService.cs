// Stand-in for the IDE host's ICSharpCode.Core.Presentation.PresentationResourceService: the images of
// ResourceService's image tables as WPF images.
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ICSharpCode.Core.Presentation
{
    public static class PresentationResourceService
    {
        static readonly Dictionary<string, BitmapSource> cache = new Dictionary<string, BitmapSource>();

        public static Image GetImage(string name)
        {
            return new Image { Source = GetBitmapSource(name) };
        }

        /// <summary>The image of the name (a BitmapSource or the bytes of an image file in a table); null when none has it.</summary>
        public static BitmapSource GetBitmapSource(string name)
        {
            lock (cache)
            {
                BitmapSource source;
                if (cache.TryGetValue(name, out source))
                    return source;
                object resource = ResourceService.GetImageResource(name);
                source = resource as BitmapSource;
                var bytes = resource as byte[];
                if (source == null && bytes != null)
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = new MemoryStream(bytes);
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit();
                    image.Freeze();
                    source = image;
                }
                if (source != null)
                    cache[name] = source;
                return source;
            }
        }
    }
}
