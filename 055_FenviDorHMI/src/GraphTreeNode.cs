/*
 * Builds a tree of nodes mirroring a graph category hierarchy. Each node takes its category as
 * model, starts collapsed, and gets a display name and an icon from the category type. It then
 * recursively creates children for the child categories. Children are filtered twice: SystemShape,
 * ProjectShape and CurrentProject categories are always skipped, and the rest must be allowed by
 * the dialog type flags. Nodes are created through the static factory methods, the single-argument
 * one using GraphLibraryDialogType.All.
 */
using System;
using System.Linq;
using FenviDor.Model;
using FenviDor.Services.Fs;
using Torvoto;
using Torvoto.Infrastructure;
using Torvoto.Annotations;

namespace FenviDor.HMI
{
    public sealed class GraphTreeNode : ModelTreeNode<GraphCategory>
    {
        public static GraphTreeNode GetGraphTreeNode(GraphCategory category)
        {
            return GetGraphTreeNode(category, GraphLibraryDialogType.All);
        }

        /// <summary>
        /// Leaves Model unset and adds no children.
        /// </summary>
        public GraphTreeNode() { }

        private GraphTreeNode([NotNull]GraphCategory category, GraphLibraryDialogType graphLibraryDialogType)
        {
            Model = category;
            IsExpanded = false;

            UpdateName();

            SetIcon(category);

            // Recursion goes through the factory with the same dialog type, so filtering applies
            // at every depth; e.g. with a dialog type lacking the Favorites flag, a FavoritesSub
            // child is dropped along with its whole subtree.
            foreach (var item in category.ChildCategories.Where(item => item.Type != GraphCategoryType.SystemShape && item.Type != GraphCategoryType.ProjectShape && item.Type != GraphCategoryType.CurrentProject)
                .Where(item => CandNodeBeAdded(item, graphLibraryDialogType)))
                AddChild(GetGraphTreeNode(item, graphLibraryDialogType));
        }

        public static GraphTreeNode GetGraphTreeNode(GraphCategory category, GraphLibraryDialogType graphLibraryDialogType)
        {
            return new GraphTreeNode(category, graphLibraryDialogType);
        }

        private void SetIcon(GraphCategory rootCategory)
        {
            // Every icon shown is 16x16; only the resource key differs between types.
            switch (rootCategory.Type)
            {
                // Custom and CustomSub reuse the system library icons; any other type leaves
                // the icon hidden.
                case GraphCategoryType.System:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.SystemGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.SystemSub:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.SystemSubGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.Favorites:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.FavoritesGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.FavoritesSub:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.ProjectSubGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.CurrentProject:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.CurrentProjectGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.Custom:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.SystemGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.CustomSub:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.SystemSubGraphLib.16x16";
                    ShowIcon = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Flags are tested with a bitwise AND, so a dialog type that combines several flags admits
        /// each matching family. Custom and CustomSub are always admitted, and any type not listed,
        /// Root included, is rejected.
        /// </summary>
        private static bool CandNodeBeAdded(GraphCategory graphCategory, GraphLibraryDialogType graphLibraryDialogType)
        {
            switch (graphCategory.Type)
            {
                case GraphCategoryType.System:
                case GraphCategoryType.SystemSub:
                    return (graphLibraryDialogType & GraphLibraryDialogType.System) == GraphLibraryDialogType.System;
                case GraphCategoryType.Favorites:
                case GraphCategoryType.FavoritesSub:
                    return (graphLibraryDialogType & GraphLibraryDialogType.Favorites) == GraphLibraryDialogType.Favorites;
                case GraphCategoryType.CurrentProject:
                    return (graphLibraryDialogType & GraphLibraryDialogType.Project) == GraphLibraryDialogType.Project;
                case GraphCategoryType.Custom:
                case GraphCategoryType.CustomSub:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Top-level types take resource strings expanded through StringParser. SystemSub names are
        /// translated by the graph library language service. Favorites and custom subcategories
        /// show the category's own name, and any other type leaves Name unchanged.
        /// </summary>
        public override void UpdateName()
        {
            switch (Model.Type)
            {
                case GraphCategoryType.Root:
                    Name = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_RootNode}");
                    break;
                case GraphCategoryType.CurrentProject:
                    Name = StringParser.Parse("${res:当前工程图库}");
                    break;
                case GraphCategoryType.Favorites:
                    Name = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_FavoritesNode}");
                    break;
                case GraphCategoryType.System:
                    Name = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_SystemNode}");
                    break;
                case GraphCategoryType.FavoritesSub:
                    Name = Model.Name;
                    break;
                case GraphCategoryType.SystemSub:
                    // The service is resolved from the IoC container on each call and given the
                    // current culture's language code.
                    Name = Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryLanguageService>().GetSystemCategoryName(Model.Name, CultureOptions.CurrentLanguage.Code);
                    break;
                case GraphCategoryType.Custom:
                case GraphCategoryType.CustomSub:
                    Name = Model.Name;
                    break;
                default:
                    break;
            }
        }
    }


}
