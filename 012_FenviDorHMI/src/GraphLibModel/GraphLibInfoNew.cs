/*
 * Wraps a GraphLibTreeNode as a tree view node and mirrors its whole subtree when it is built. The
 * private constructor stores the model, sets the icon and display name, and then wraps each child
 * through GetGraphLibTreeNode, which recurses the same way. Nodes start collapsed.
 */
using Torvoto.Core;
using FenviDor.Model;

namespace FenviDor.HMI.GraphLibModel
{
    /// <summary>
    /// 图库数据对象
    /// </summary>
    public sealed class GraphLibInfoNew : ModelTreeNode<GraphLibTreeNode>
    {
        private GraphLibInfoNew(GraphLibTreeNode graphLib)
        {
            Model = graphLib;
            IsExpanded = false;
            SetIcon();
            UpdateName();

            // Children are added only after this node's icon and name are set, in the order of the
            // model's NodeChildren list.
            foreach (var child in graphLib.NodeChildren)
            {
                AddChild(GetGraphLibTreeNode(child));
            }
        }

        public static GraphLibInfoNew GetGraphLibTreeNode(GraphLibTreeNode category)
        {
            return new GraphLibInfoNew(category);
        }

        /// <summary>
        /// The icon is always 16x16. Custom reuses the System icons. A CurrentProject node is also
        /// marked selected. Any other category leaves IconKey unchanged.
        /// </summary>
        private void SetIcon()
        {
            IconWidth = 16;
            IconHeight = 16;
            ShowIcon = true;

            switch (Model.CategoryType)
            {
                case GraphLibCategoryType.System:
                    IconKey = Model.NodeType == NodeType.Root ? "Icon.FenviDor.SystemGraphLib.16x16" : "Icon.FenviDor.SystemSubGraphLib.16x16";
                    break;
                case GraphLibCategoryType.CurrentProject:
                    IconKey = "Icon.FenviDor.CurrentProjectGraphLib.16x16";
                    IsSelected = true;
                    break;
                case GraphLibCategoryType.Favorites:
                    IconKey = Model.NodeType == NodeType.Root ? "Icon.FenviDor.FavoritesGraphLib.16x16" : "Icon.FenviDor.ProjectSubGraphLib.16x16";
                    break;
                case GraphLibCategoryType.Custom:
                    IconKey = Model.NodeType == NodeType.Root ? "Icon.FenviDor.SystemGraphLib.16x16" : "Icon.FenviDor.SystemSubGraphLib.16x16";
                    break;
            }
        }

        public override void UpdateName()
        {
            Name = Model.NodeName;
        }
    }
}
