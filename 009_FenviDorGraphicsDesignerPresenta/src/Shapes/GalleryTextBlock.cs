using System.Windows;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// A picture of the graph library with a text over it (the switches): the template holds a
    /// GalleryViewer named PART_GalleryViewer and a TextBlock named PART_TextBlock.
    /// </summary>
    [TemplatePart(Name = "PART_GalleryViewer", Type = typeof(GalleryViewer))]
    [TemplatePart(Name = "PART_TextBlock", Type = typeof(TextBlock))]
    public class GalleryTextBlock : ControlBase, IHasTextBlock
    {
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            TextBlock = GetTemplateChild("PART_TextBlock") as TextBlock;
            GalleryViewer = GetTemplateChild("PART_GalleryViewer") as GalleryViewer;
        }

        /// <summary>Null until a template with the part has been applied.</summary>
        public TextBlock TextBlock { get; private set; }

        /// <summary>Null until a template with the part has been applied.</summary>
        [CanBeNull]
        public GalleryViewer GalleryViewer { get; private set; }
    }
}
