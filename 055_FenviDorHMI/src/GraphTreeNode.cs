using System;
using System.Linq;
using FenviDor.Model;
using FenviDor.Services.Fs;
using Torvoto;
using Torvoto.Infrastructure;
using Torvoto.Annotations;

namespace FenviDor.HMI
{
    /// <summary>
    /// Tree node for a graph library category; only the constructor builds children, recursively,
    /// filtered by dialog type.
    /// </summary>
    public sealed class GraphTreeNode : ModelTreeNode<GraphCategory>
    {
        public static GraphTreeNode GetGraphTreeNode(GraphCategory category)
        {
            // With All, every category kind that passes the type filter is shown.
            return GetGraphTreeNode(category, GraphLibraryDialogType.All);
        }

        public GraphTreeNode() { }

        private GraphTreeNode([NotNull]GraphCategory category, GraphLibraryDialogType graphLibraryDialogType)
        {
            Model = category;
            IsExpanded = false;

            UpdateName();

            SetIcon(category);

            // Graph, sub-graph and project categories are never shown as children, so a Project
            // node appears only when it is the node passed in directly.
            foreach (var item in category.ChildCategories.Where(item => item.Type != GraphCategoryType.GraphType && item.Type != GraphCategoryType.SubGraph && item.Type != GraphCategoryType.Project)
                .Where(item => CandNodeBeAdded(item, graphLibraryDialogType)))
                AddChild(GetGraphTreeNode(item, graphLibraryDialogType));
        }

        public static GraphTreeNode GetGraphTreeNode(GraphCategory category, GraphLibraryDialogType graphLibraryDialogType)
        {
            return new GraphTreeNode(category, graphLibraryDialogType);
        }

        private void SetIcon(GraphCategory rootCategory)
        {
            switch (rootCategory.Type)
            {
                // UserGraphLib and SubDir reuse the system library icons; any other type leaves
                // the icon hidden.
                case GraphCategoryType.System:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.SystemGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.SysChild:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.SystemSubGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.Favorite:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.FavoritesGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.ProjectChild:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.ProjectSubGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.Project:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.CurrentProjectGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.UserGraphLib:
                    IconWidth = 16;
                    IconHeight = 16;
                    IconKey = "Icon.FenviDor.SystemGraphLib.16x16";
                    ShowIcon = true;
                    break;
                case GraphCategoryType.SubDir:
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
        /// Each kind is shown only when its library's flag is set in the dialog type; user
        /// libraries and sub-directories always show, and unknown kinds never do.
        /// </summary>
        private static bool CandNodeBeAdded(GraphCategory graphCategory, GraphLibraryDialogType graphLibraryDialogType)
        {
            switch (graphCategory.Type)
            {
                case GraphCategoryType.System:
                case GraphCategoryType.SysChild:
                    // Every bit of the flag must be present, so a combined value such as
                    // SystemGraphLib with FavoritesGraphLib passes both this test and the
                    // favorites test.
                    return (graphLibraryDialogType & GraphLibraryDialogType.SystemGraphLib) == GraphLibraryDialogType.SystemGraphLib;
                case GraphCategoryType.Favorite:
                case GraphCategoryType.ProjectChild:
                    return (graphLibraryDialogType & GraphLibraryDialogType.FavoritesGraphLib) == GraphLibraryDialogType.FavoritesGraphLib;
                case GraphCategoryType.Project:
                    return (graphLibraryDialogType & GraphLibraryDialogType.CurrentProjectGraphLib) == GraphLibraryDialogType.CurrentProjectGraphLib;
                case GraphCategoryType.UserGraphLib:
                case GraphCategoryType.SubDir:
                    return true;
                default:
                    return false;
            }
        }

        public override void UpdateName()
        {
            switch (Model.Type)
            {
                case GraphCategoryType.Root:
                    Name = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_RootNode}");
                    break;
                case GraphCategoryType.Project:
                    Name = StringParser.Parse("${res:当前工程图库}");
                    break;
                case GraphCategoryType.Favorite:
                    Name = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_FavoritesNode}");
                    break;
                case GraphCategoryType.System:
                    Name = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_SystemNode}");
                    break;
                case GraphCategoryType.ProjectChild:
                    Name = Model.Name;
                    break;
                case GraphCategoryType.SysChild:
                    // System sub-categories are translated through the language service for the
                    // current culture; project and user categories keep their stored names.
                    Name = Infrastructure.IoC.Resolve<IGraphLibraryLanguageService>().GetSystemCategoryName(Model.Name, CultureOptions.CurrentLanguage.Code);
                    break;
                case GraphCategoryType.UserGraphLib:
                case GraphCategoryType.SubDir:
                    Name = Model.Name;
                    break;
                default:
                    break;
            }
        }
    }


}
