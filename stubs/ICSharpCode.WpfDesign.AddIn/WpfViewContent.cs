// Stand-in for the IDE host's WPF designer add-in (ICSharpCode.WpfDesign.AddIn): the view content that loads a
// XAML document onto a design surface and saves it back.
using System.IO;
using System.Windows.Markup;
using System.Xml;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace ICSharpCode.WpfDesign.AddIn
{
    /// <summary>A document shown on a design surface: LoadInternal reads its XAML, SaveInternal writes it.</summary>
    public class WpfViewContent : AbstractViewContent
    {
        DesignSurface designSurface;

        protected WpfViewContent() { }

        /// <summary>A view of the opened file.</summary>
        protected WpfViewContent(OpenedFile file) : base(file) { }

        public override void Load(OpenedFile file, Stream stream) { LoadInternal(file, stream); }

        public override void Save(OpenedFile file, Stream stream) { SaveInternal(file, stream); }

        public DesignSurface DesignSurface
        {
            get { return designSurface ?? (designSurface = new DesignSurface()); }
        }

        public DesignContext DesignContext
        {
            get { return designSurface == null ? null : designSurface.DesignContext; }
        }

        public override object Control
        {
            get { return DesignSurface; }
        }

        /// <summary>Lets a derived view add designer assemblies and services before the document loads.</summary>
        protected virtual void CustomSettings(XamlLoadSettings settings) { }

        /// <summary>Loads the XAML of the stream into a new design context on the surface.</summary>
        protected virtual void LoadInternal(OpenedFile file, Stream stream)
        {
            var settings = new XamlLoadSettings();
            CustomSettings(settings);
            using (var reader = XmlReader.Create(stream))
                DesignSurface.DesignContext = new XamlDesignContext(reader, settings);
        }

        /// <summary>Writes the designed root component as XAML to the stream.</summary>
        protected virtual void SaveInternal(OpenedFile file, Stream stream)
        {
            var context = DesignContext;
            if (context == null || context.RootItem == null) return;
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
                XamlWriter.Save(context.RootItem.Component, writer);
        }
    }
}
