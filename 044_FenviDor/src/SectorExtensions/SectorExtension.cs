/*
 * Registers Sector items for the selection handling of SelectionExtensionBase, in place of
 * BaseDesignExtension, and adds no members.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using SelectionExtensions;

namespace SectorExtensions
{
    [ExtensionFor(typeof(Sector), OverrideExtension = typeof(BaseDesignExtension))]
    internal class SectorExtension : SelectionExtensionBase
    {
    }
}
