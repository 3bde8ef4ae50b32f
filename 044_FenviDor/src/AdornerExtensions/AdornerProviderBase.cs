/*
 * Gives adorner providers a shared base that ties them to the group-selection extension server.
 */
using GroupSelectionServers;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;

namespace AdornerExtensions
{
    [ExtensionServer(typeof(GroupSelectionExtensionServer))]
    internal abstract class AdornerProviderBase : AdornerProvider
    {
    }
}
