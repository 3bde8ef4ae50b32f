using System;
using System.Collections;
using System.Linq;
using System.Resources;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses;
using Xunit;

namespace FenviDor.Tests.Resources
{
    /// <summary>
    /// The art the code names by pack URI ("/&lt;assembly&gt;;component/&lt;path&gt;") is found only when the URI names the
    /// assembly that is built and that assembly holds the path among its WPF resources (FenviDor.g.resources).
    /// </summary>
    public class PackUriResourceTests
    {
        [Fact]
        public void TheFillTexturesAndTheInspectorIconsAreResourcesOfTheAssemblyTheirUrisName()
        {
            var library = typeof(TextureCollection).Assembly;
            string[] resources;
            using (var reader = new ResourceReader(library.GetManifestResourceStream("FenviDor.g.resources")))
                resources = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();
            var uris = new TextureCollection().Select(uri => uri.Substring("pack://application:,,,".Length))
                .Concat(new[] { Icons.RootIcon, Icons.ArrayIcon, Icons.PtrIcon, Icons.BaseIcon, Icons.ArrayPtrIcon }.Select(uri => uri.OriginalString))
                .ToArray();

            foreach (var uri in uris)
            {
                var parts = uri.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
                Assert.Equal(library.GetName().Name, parts[0]);
                Assert.Contains(parts[1].ToLowerInvariant(), resources);
            }
        }

        [Fact]
        public void TheUndoAndRedoPicturesAreResourcesWhereTheirPathsResolveFromTheButtonsView()
        {
            var library = typeof(TextureCollection).Assembly;
            string[] resources;
            using (var reader = new ResourceReader(library.GetManifestResourceStream("FenviDor.g.resources")))
                resources = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();
            // ToolBarUndo/ToolBarRedo's ImagePath, bound to the image of UndoRedoButtonControl.xaml, resolves against the
            // view's own resource path (its BAML among the resources).
            var view = resources.Single(r => r.EndsWith("/undoredobuttoncontrol.baml"));
            var baseUri = new Uri("http://library/" + view);

            foreach (var path in new[] { "Resources/Undo.png", "Resources/Redo.png" })
                Assert.Contains(new Uri(baseUri, path).AbsolutePath.TrimStart('/').ToLowerInvariant(), resources);
        }
    }
}
