/*
 * Builds the graph library category tree from folders on disk. GetGraphLib returns a container
 * whose children are the Favorites, System and Custom roots, plus the current project root for
 * some library types. Each root lists its subfolders recursively through FetchSubGraphLib. The
 * static helpers create, delete and rename category folders, and a created folder gets a
 * Thumbnails subfolder with a thumbnail config file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Services;
using FenviDor.HMI.GraphLibModel;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using Unity;
namespace FenviDor.HMI.GraphLibModel
{
	public class GraphLibTreeNode
	{
		public GraphLibCategoryType CategoryType
		{
			get;
			set;
		}
		public NodeType NodeType { get; set; }
		public string NodeName { get; set; }
		public string DirPath { get; set; }
		public List<GraphLibTreeNode> NodeChildren { get; set; }

        /// <summary>
        /// The container itself gets default values: CategoryType CurrentProject as the first enum
        /// member, NodeType Root, and a null name and path. For example, ComponentLib yields three
        /// children (Favorites, System, Custom), while Normal with a project open yields four, with
        /// the project first.
        /// </summary>
        public GraphLibTreeNode GetGraphLib(GraphLibType isAllLib)
        {
            var result = new GraphLibTreeNode()
            {
                NodeChildren = new List<GraphLibTreeNode>{GetFavoritesGraphLib(),GetSystemGraphLib(),GetCustomGraphLib()}
            };
            var projectGraphLib = isAllLib == GraphLibType.ProjectLib || isAllLib == GraphLibType.SelectPictureLib || isAllLib == GraphLibType.Normal
                ? GetCurrentProjectGraphLib() : null;
            // The current project root goes first; with no project open there is none.
            if (projectGraphLib != null)
            {
                result.NodeChildren.Insert(0, projectGraphLib);
            }
            return result;
        }
        private GraphLibTreeNode GetSystemGraphLib()
        {

            var result = new GraphLibTreeNode()
            {
                CategoryType = GraphLibCategoryType.System,
                NodeType = NodeType.Root,
                NodeName = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_SystemNode}"),
                DirPath = GraphLibraryPaths.SystemGraphLibDir,
            };
            result.NodeChildren = FetchSubGraphLib(result.DirPath, result.CategoryType);

            return result;
        }
        private GraphLibTreeNode GetCurrentProjectGraphLib()
        {
            // The ?. only guards a missing CurrentProject, so with no project open this returns
            // null and GetGraphLib adds no project root.
            var projectDir = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
            if (projectDir == null)
            {
                return null;
            }

            var result = new GraphLibTreeNode()
            {
                CategoryType = GraphLibCategoryType.CurrentProject,
                NodeType = NodeType.Root,
                NodeName = StringParser.Parse("${res:当前工程图库}"),
                DirPath = (string)projectDir.CombineDirectory(@"HMI\Lib\Graphics")
            };
            result.NodeChildren = FetchSubGraphLib(result.DirPath, result.CategoryType);

            return result;
        }
        private GraphLibTreeNode GetFavoritesGraphLib()
        {
            // Favorites are read from the "common" subfolder, not from the favorites directory
            // itself.
            var favoriteGraphLibDir = Path.Combine(GraphLibraryPaths.FavoritesGraphLibDir, "common");
            var result = new GraphLibTreeNode()
            {
                CategoryType = GraphLibCategoryType.Favorites,
                NodeType = NodeType.Root,
                NodeName = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_FavoritesNode}"),
                DirPath = favoriteGraphLibDir,
            };
            result.NodeChildren = FetchSubGraphLib(result.DirPath, result.CategoryType);

            return result;
        }

        private GraphLibTreeNode GetCustomGraphLib()
        {
            var customGraphDir = GraphLibraryPaths.CustomGraphDir;
            var result = new GraphLibTreeNode()
            {
                CategoryType = GraphLibCategoryType.Custom,
                NodeType = NodeType.Root,
                NodeName = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_CustomNode}"),
                DirPath = customGraphDir,
            };
            result.NodeChildren = FetchSubGraphLib(result.DirPath, result.CategoryType);

            return result;
        }
        /// <summary>
        /// If the folder does not exist, the result is an empty list. Each subfolder becomes a Sub
        /// node of the same category, in GetDirectories order, and its children are fetched
        /// recursively. Only the exact name "Thumbnails" is skipped. System names come from the
        /// language service, keyed by the parent path and folder name. For example, System\Valves
        /// holding Thumbnails and Gate gives a Valves node with one child, Gate.
        /// </summary>
        private List<GraphLibTreeNode> FetchSubGraphLib(string dirPath, GraphLibCategoryType categoryType)
        {
            var languageService = IoC.Resolve<IGraphLibraryLanguageService>();
            var list = new List<GraphLibTreeNode>();
            var dirInfo = new DirectoryInfo(dirPath);
            if (dirInfo.Exists)
            {
                DirectoryInfo[] graphInfos = dirInfo.GetDirectories();
                foreach (DirectoryInfo graphInfo in graphInfos)
                {
                    if (graphInfo.Name.Equals("Thumbnails")) continue;
                    var node = new GraphLibTreeNode()
                    {
                        CategoryType = categoryType,
                        NodeType = NodeType.Sub,
                        NodeName = categoryType == GraphLibCategoryType.System ? languageService.GetSystemGrpahName(dirPath, graphInfo.Name) : graphInfo.Name,
                        DirPath = graphInfo.FullName
                    };
                    node.NodeChildren = FetchSubGraphLib(node.DirPath, categoryType);

                    list.Add(node);
                }
            }

            return list;
        }

        /// <summary>
        /// Only builds the node in memory. The folder itself is made by CreateDirertory.
        /// </summary>
        public static GraphLibTreeNode AddFavoritesSubCategory(string dirPath, string nodeName)
        {
            return new GraphLibTreeNode
            {
                CategoryType = GraphLibCategoryType.Favorites,
                NodeType = NodeType.Sub,
                DirPath = Path.Combine(dirPath, nodeName),
                NodeName = nodeName,
                NodeChildren = new List<GraphLibTreeNode>(),
            };
        }

        /// <summary>
        /// Repeated calls keep existing content. The folder creation is a no-op if the folder
        /// exists, and the config file is written, as an empty Guid-to-string dictionary, only when
        /// it is missing.
        /// </summary>
        public static void CreateDirertory(string dir)
        {
           Directory.CreateDirectory(dir);
           var thumbnail = new DirectoryInfo(Path.Combine(dir, "Thumbnails"));
           if (!thumbnail.Exists)
           {
               thumbnail.Create();
           }
           var file = Path.Combine(thumbnail.FullName, "ThumbnailConfigs.xml");
           if (!File.Exists(file))
           {
               DataContractSerializerHelper.SaveDto(new Dictionary<Guid, string>(), file);
           }
        }
        /// <summary>
        /// Deletes the folder together with everything inside it.
        /// </summary>
        public static void DeleteDirertory(string dir)
        {
            Directory.Delete(dir, true);
        }
        /// <summary>
        /// The target is a sibling of dir named name, e.g. C:\Fav\A with B moves to C:\Fav\B and
        /// returns true. If the combined path equals dir by ordinal string comparison, nothing
        /// moves, nDir stays dir and the result is false.
        /// </summary>
        public static bool RenameDirertory(string dir, string name,out string nDir)
        {
            bool isRename=false;
            nDir = dir;
            var newDir = Path.Combine(Directory.GetParent(dir).FullName, name);
            if (newDir != dir)
            {
                Directory.Move(dir, newDir);
                isRename = true;
                nDir = newDir;
            }
            return isRename;
        }                 
        /// <summary>
        /// Rescans the favorites folder from disk, so changes made since the last build show up.
        /// </summary>
        public GraphLibTreeNode RefeshFavoritesLib()
        {
            return GetFavoritesGraphLib();
        }
    }
}
