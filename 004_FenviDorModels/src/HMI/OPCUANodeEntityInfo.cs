/*
 * Feeds OPC UA nodes to a tree-list control through ITreeModel. A null or non-node parent yields
 * the root OPCUANodes collection, and a node parent yields its ChildrenNodes. Either collection
 * being null yields nothing.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Torvoto.Controls.TreeList;

namespace FenviDor.Models.HMI
{
    public class OPCUANodeEntityInfo : ITreeModel
    {
        public OPCUANodeEntityInfo()
        {
            OPCUANodes = new Collection<OPCUANodeTreeItem>();
        }

        public Collection<OPCUANodeTreeItem> OPCUANodes { get; set; }
        public IEnumerable GetChildren(object parent)
        {
            var node = parent as OPCUANodeTreeItem;
            if (node != null)
            {
                if (node.ChildrenNodes != null)
                    foreach (var treeItem in node.ChildrenNodes)
                        yield return treeItem;
            }
            else
            {
                if (OPCUANodes != null)
                    foreach (var nodeItem in OPCUANodes)
                        yield return nodeItem;
            }
        }

        /// <summary>
        /// Returns false for anything that is not an OPCUANodeTreeItem, including null, and for
        /// nodes whose ChildrenNodes is null or empty.
        /// </summary>
        public bool HasChildren(object parent)
        {
            var node = parent as OPCUANodeTreeItem;
            return node != null && node.ChildrenNodes != null && node.ChildrenNodes.Count > 0;
        }
    }
}
