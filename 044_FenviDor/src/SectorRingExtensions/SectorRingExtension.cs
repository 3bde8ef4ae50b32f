/*
 * Registers SectorRing items for the selection handling of SelectionExtensionBase, in place of
 * BaseDesignExtension, and adds no members.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using SelectionExtensions;

namespace SectorRingExtensions
{
    [ExtensionFor(typeof(SectorRing), OverrideExtension = typeof(BaseDesignExtension))]
    internal class SectorRingExtension : SelectionExtensionBase
    {
    }
}
