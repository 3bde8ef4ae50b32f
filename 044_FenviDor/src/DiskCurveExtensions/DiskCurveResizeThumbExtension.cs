/*
 * Makes the designer resize DiskCurve items through a RestrictedResizeOperation: the attribute
 * registers this thumb extension in place of GraphicsBaseResizeThumbExtension.
 */
#region using

using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;
using RestrictedResizeOperations;

#endregion

namespace DiskCurveExtensions
{
    [ExtensionFor(typeof(DiskCurve), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class DiskCurveResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        /// <summary>
        /// Supplies the operation, built on the extended design item, that resizing this item uses.
        /// </summary>
        protected override IResizeOperation CreateResizeOperation()
        {
            var designItem = ExtendedItem;
            
            return new RestrictedResizeOperation(designItem);
        }
    }
}
