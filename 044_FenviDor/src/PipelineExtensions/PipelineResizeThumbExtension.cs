/*
 * Makes the designer resize Pipeline items through a ResizeInteraction: the attribute puts this
 * extension in place of GraphicsBaseResizeThumbExtension, and only the operation factory changes.
 */
#region using

using DesignerResizing;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;

#endregion

namespace PipelineExtensions
{
    [ExtensionFor(typeof(Pipeline), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class PipelineResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override IResizeOperation CreateResizeOperation()
        {
            var designItem = ExtendedItem;
            
            // The interaction is built around the extended design item.
            return new ResizeInteraction(designItem);
        }
    }
}
