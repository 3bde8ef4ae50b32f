using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FenviDor.Utility;

namespace FenviDor.HMI
{
    /// <summary>
    /// Keeps a library folder's Thumbnails folder: "&lt;graph&gt;.png" for each graph, "&lt;graph&gt;\&lt;status&gt;.png"
    /// for each of its states (the library view lists these), and ThumbnailConfigs.xml, which maps a graph's id
    /// to its file name. Each image is the state's graphics drawn at the graph's size from the view XAML that the
    /// designer loads; the graph's own image is its first state.
    /// </summary>
    public static class GraphLibThumbnailManager
    {
        private const string ThumbnailFolderName = "Thumbnails";

        private const string ConfigFileName = "ThumbnailConfigs.xml";

        /// <summary>
        /// Writes the thumbnails of every graph of the given shape categories into dir's Thumbnails folder and
        /// adds the graphs to its index, keeping the entries already there.
        /// </summary>
        public static void CreateThumbnailsByFolder(string dir, IEnumerable<GraphCategory> shapes)
        {
            var thumbnailDir = new DirectoryInfo(Path.Combine(dir, ThumbnailFolderName));
            if (!thumbnailDir.Exists)
            {
                thumbnailDir.Create();
            }

            var configPath = Path.Combine(thumbnailDir.FullName, ConfigFileName);
            // A new project has no list yet (LoadDto reports a missing file as an error).
            var ids = (File.Exists(configPath) ? DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(configPath) : null) ?? new Dictionary<Guid, string>();
            foreach (var graph in shapes.SelectMany(shape => shape.Graphs))
            {
                CopyGraphCategoryAndCreateThumbnail(graph, thumbnailDir);
                ids[graph.Id] = Path.GetFileNameWithoutExtension(graph.FileName);
            }
            DataContractSerializerHelper.SaveDto(ids, configPath);
        }

        /// <summary>
        /// Writes the graph's thumbnail and one image per state, named by the state's index, replacing the
        /// state images the graph had before.
        /// </summary>
        public static void CopyGraphCategoryAndCreateThumbnail(GraphInfo graph, DirectoryInfo thumbnailDir)
        {
            if (!thumbnailDir.Exists)
            {
                thumbnailDir.Create();
            }

            var statusDir = new DirectoryInfo(Path.Combine(thumbnailDir.FullName, graph.Name));
            if (statusDir.Exists)
            {
                statusDir.Delete(true);
            }
            statusDir.Create();

            SaveImage(Path.Combine(thumbnailDir.FullName, graph.Name + ".png"),
                graph.GraphStatuses?.FirstOrDefault(), graph.Width, graph.Height);
            if (graph.GraphStatuses == null)
            {
                return;
            }
            foreach (var status in graph.GraphStatuses)
            {
                SaveImage(Path.Combine(statusDir.FullName, status.Index + ".png"), status, graph.Width, graph.Height);
            }
        }

        /// <summary>
        /// The name under which dir's index, or the index of one of its sub-folders, lists the graph; null where
        /// none does.
        /// </summary>
        public static string GetGraphNameByGraphGuidFromRelateDir(string dir, Guid graphId)
        {
            var root = new DirectoryInfo(dir);
            if (!root.Exists)
            {
                return null;
            }

            foreach (var config in root.GetFiles(ConfigFileName, SearchOption.AllDirectories))
            {
                var ids = DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(config.FullName);
                string name;
                if (ids != null && ids.TryGetValue(graphId, out name))
                {
                    return name;
                }
            }
            return null;
        }

        /// <summary>
        /// The library's default graph: the first, by name, that the index of dir's Thumbnails folder lists;
        /// Guid.Empty where the library has none.
        /// </summary>
        public static Guid GetDefaultId(string dir)
        {
            var configPath = Path.Combine(dir, ThumbnailFolderName, ConfigFileName);
            var ids = File.Exists(configPath) ? DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(configPath) : null;
            return ids == null ? Guid.Empty : ids.OrderBy(t => t.Value, StringComparer.OrdinalIgnoreCase).Select(t => t.Key).FirstOrDefault();
        }

        /// <summary>
        /// Draws the state's graphics, parsed from its view XAML as the graph designer and GraphicsViewer do, into
        /// a transparent bitmap of the graph's size; a graph without states is left transparent.
        /// </summary>
        private static void SaveImage(string fileName, GraphStatusInfo status, double width, double height)
        {
            var pixelWidth = Math.Max(1, (int)Math.Ceiling(width));
            var pixelHeight = Math.Max(1, (int)Math.Ceiling(height));
            var image = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Pbgra32);
            var view = status == null ? null : XamlReader.Parse(status.GetViewXaml().ToString()) as UIElement;
            if (view != null)
            {
                var size = new Size(pixelWidth, pixelHeight);
                view.Measure(size);
                view.Arrange(new Rect(size));
                view.UpdateLayout();
                image.Render(view);
            }
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (var stream = File.Create(fileName))
            {
                encoder.Save(stream);
            }
        }
    }
}
