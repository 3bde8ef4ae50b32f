/*
 * Drives the graph library dialog: a category tree on one side, the graphs and sub-folders of the
 * selected category in a list, and the numbered status thumbnails of the selected graph. Selecting
 * a tree node fills CurrentSelectedNodeMetaData from the folder on disk. That makes its first
 * entry CurrentGraph, whose setter rebuilds CurrentSelectedGraphStatus. Category and graph
 * commands then change folders, .fsvg files and thumbnail files on disk directly, and patch the
 * tree or list in memory to match. Each command has a Can property that Caliburn.Micro reads as
 * its guard, so those properties are re-notified whenever the selection changes.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using Torvoto.Infrastructure;

namespace FenviDor.HMI
{
    public sealed class GraphLibViewModelNew : ScreenBase<object>
    {
        #region Fields

        /// <summary>
        /// Root of the bound tree. Its direct children are the top-level library categories that
        /// CollapseExpandGraphTree toggles and AddToFavoritesCategory indexes into.
        /// </summary>
        private GraphLibModel.GraphLibInfoNew _graphLibTreeNode;

        /// <summary>
        /// Graphics folder of the open project, fixed at construction. AddGraph and EditGraph use
        /// it as the target folder.
        /// </summary>
        private readonly string _currentProjectGraphDir;
        private GraphLibModel.GraphMetaData _currentGraph;
        private bool _isAllExpanded;
        /// <summary>
        /// Written directly by the CurrentGraph setter so that a new graph always starts at status
        /// 0, without going through the CurrentStatusIndex setter's equality check.
        /// </summary>
        private int _currentStatusIndex;

        #endregion

        #region PerpertyAndMethod
       
        /// <summary>
        /// Windows shell natural string comparison, used to sort status thumbnails so that "2.png"
        /// comes before "10.png" instead of after it as in ordinal order.
        /// </summary>
        [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
        private static extern int StrCmpLogicalW(string psz1, string psz2);

        public GraphLibModel.GraphLibInfoNew GraphLibTreeNode
        {
            get => _graphLibTreeNode;
            set
            {
                _graphLibTreeNode = value;
                NotifyOfPropertyChange(() => GraphLibTreeNode);
            }
        }
        public ObservableCollection<GraphLibModel.GraphMetaData> CurrentSelectedNodeMetaData { set; get; }
        public ObservableCollection<GraphLibModel.GraphMetaData> CurrentSelectedGraphStatus { set; get; }


        /// <summary>
        /// The graph or sub-folder picked in the list. Changing it rebuilds the status list, which
        /// is null for a folder or for no selection, and resets the status index to 0.
        /// </summary>
        public GraphLibModel.GraphMetaData CurrentGraph
        {
            set
            {
                // Compares by reference, so setting the same instance again does not rebuild the
                // status list. A different instance with equal contents still does.
                if (ReferenceEquals(_currentGraph, value))
                    return;
                _currentGraph = value;
                NotifyOfPropertyChange(() => CurrentGraph);

                CurrentSelectedGraphStatus = GetGraphStatus();
                NotifyOfPropertyChange(() => CurrentSelectedGraphStatus);

                _currentStatusIndex = 0;
                NotifyOfPropertyChange(() => CurrentStatusIndex);
            }
            get => _currentGraph;
        }


        public GraphLibModel.GraphLibInfoNew CurrentSelectedNode { set; get; }

        public GraphLibModel.GraphLibType LibType { get; set; }

        public bool IsAllExpanded
        {
            get => _isAllExpanded;
            set
            {
                _isAllExpanded = value;
                NotifyOfPropertyChange(() => IsAllExpanded);
            }
        }

        public int CurrentStatusIndex
        {
            get => _currentStatusIndex;
            set
            {
                if (value == _currentStatusIndex)
                    return;
                _currentStatusIndex = value;
                NotifyOfPropertyChange(() => CurrentStatusIndex);
            }
        }

        #endregion

        #region Method Callable
        /// <summary>
        /// Loads the requested library (system by default) into the bound tree, then works out
        /// where the current project keeps its graphics.
        /// </summary>
        public GraphLibViewModelNew(GraphLibModel.GraphLibType libType = GraphLibModel.GraphLibType.SystemGraphLib)
        {
            LibType = libType;
            var rootSystemGraphLib = new GraphLibModel.GraphLibTreeNode().GetGraphLib(libType);
            GraphLibTreeNode = GraphLibModel.GraphLibInfoNew.GetGraphLibTreeNode(rootSystemGraphLib);
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_Title}");

            var projectDirectory = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
            // With no open project the base path is empty, so Path.Combine yields the relative
            // path "HMI\Lib\Graphics".
            var curProjPath = projectDirectory != null ? (string)(ICSharpCode.Core.PathName)projectDirectory : string.Empty;
            _currentProjectGraphDir = Path.Combine(curProjPath, @"HMI\Lib\Graphics");
        }

        #region 控制树型展开

        /// <summary>
        /// Expands or collapses only the first level under the root, all to the same state.
        /// IsAllExpanded is then flipped so the next call reverses this one.
        /// </summary>
        public void CollapseExpandGraphTree()
        {
            // Captures the old flag first, because every child is set to its opposite before the
            // flag itself is toggled.
            var expanded = IsAllExpanded;
            //控制树型列表第一层展开
            foreach (var tem in GraphLibTreeNode.Children)
            {
                (tem as GraphLibModel.GraphLibInfoNew).IsExpanded = !expanded;
            }
            IsAllExpanded = !IsAllExpanded;
        }

        #endregion

        #region Notify

        /// <summary>
        /// Entry point when the user picks a tree node. The node is stored first, because
        /// GetMetaData reads its category type to choose display names.
        /// </summary>
        public void GraphTreeNodeSelected(GraphLibModel.GraphLibInfoNew graphLibNode)
        {
            CurrentSelectedNode = graphLibNode;
            GraphLibModel.GraphLibTreeNode tempMetaNode = graphLibNode.Model;
            CurrentSelectedNodeMetaData = GetMetaData(tempMetaNode.DirPath);
            NotifyOfPropertyChange(() => CurrentSelectedNodeMetaData);

            // An empty folder gives null here, which clears the status list and disables the graph
            // commands through their guards.
            CurrentGraph = CurrentSelectedNodeMetaData.FirstOrDefault();
            // The category, graph and import commands depend on the selected node, so their Can
            // guards must be re-read after every selection (an empty category selects no graph).
            NotifyOfPropertyChange(() => CanAddCategroyNode);
            NotifyOfPropertyChange(() => CanDeleteCategroyNode);
            NotifyOfPropertyChange(() => CanRenameCategroyNode);
            NotifyOfPropertyChange(() => CanImportToCurrentProjectCategory);
            NotifyOfPropertyChange(() => CanAddToFavoritesCategory);
            NotifyOfPropertyChange(() => CanSelectAndExit);
            NotifyPropertyChange();
        }

        /// <summary>
        /// Lists a category folder: each sub-folder except "Thumbnails" as a Dir entry, then each
        /// *.fsvg file as a File entry. Sub-folders therefore always precede graphs in the list. A
        /// missing folder gives an empty collection rather than an exception.
        /// </summary>
        private ObservableCollection<GraphLibModel.GraphMetaData> GetMetaData(string dirPath)
        {
            ObservableCollection<GraphLibModel.GraphMetaData> metaDataCollection = new ObservableCollection<GraphLibModel.GraphMetaData>();

            // Used only when the selected node is a System category, to turn folder and file names
            // into localized display names. Other categories show the raw name.
            var languageService = Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryLanguageService>();
            var curDirectory = new DirectoryInfo(dirPath);
            if (!curDirectory.Exists)
                return metaDataCollection;

            var subDirectorys = curDirectory.GetDirectories();

            foreach (var sDirectory in subDirectorys)
            {
                // Thumbnails holds preview images for this folder's graphs, not a category, so it
                // is never listed.
                if (sDirectory.Name.Equals("Thumbnails"))
                    continue;
                metaDataCollection.Add(new GraphLibModel.GraphMetaData()
                {
                    ActualName = sDirectory.Name,
                    FsvgDir = sDirectory.FullName,
                    DisplayName = CurrentSelectedNode?.Model.CategoryType == GraphLibModel.GraphLibCategoryType.System
                        ? languageService.GetSystemGrpahName(dirPath, sDirectory.Name)
                        : sDirectory.Name,
                    DisplayType = GraphLibModel.DisplayType.Dir,
                    DirType = CurrentSelectedNode.Model.CategoryType
                });
            }

            // The pattern is passed to DirectoryInfo.GetFiles. Each match becomes one File entry,
            // with the ".fsvg" extension removed to form its ActualName.
            var fsvgFiles = curDirectory.GetFiles(@"*.fsvg");

            foreach (var file in fsvgFiles)
            {
                metaDataCollection.Add(new GraphLibModel.GraphMetaData
                {
                    ActualName = file.Name.Replace(".fsvg", ""),
                    FsvgDir = file.FullName,
                    DisplayName = CurrentSelectedNode?.Model.CategoryType == GraphLibModel.GraphLibCategoryType.System
                        ? languageService.GetSystemGrpahName(dirPath, file.Name.Replace(".fsvg", ""))
                        : file.Name.Replace(".fsvg", ""),
                    DisplayType = GraphLibModel.DisplayType.File,
                    ImagePath = $@"{file.FullName.Replace(file.Name, @"Thumbnails\")}{file.Name.Replace("fsvg", "png")}",
                    DirType = CurrentSelectedNode.Model.CategoryType
                });
            }

            return metaDataCollection;
        }

        /// <summary>
        /// Double-click style handling of a list entry. A folder entry navigates the tree into that
        /// sub-category, and a graph entry just becomes CurrentGraph.
        /// </summary>
        public void GraphCategorySelected(GraphLibModel.GraphMetaData metaData)
        {
            if (metaData != null)
            {
                if (metaData.DisplayType == GraphLibModel.DisplayType.Dir)
                {
                    // Matches the list entry's DisplayName against each child node's NodeName and
                    // stops at the first hit. Expanding and selecting that child lets the tree's
                    // selection handling reload the list for it.
                    foreach (var temp in CurrentSelectedNode.Children)
                    {
                        var tempNode = temp as GraphLibModel.GraphLibInfoNew;
                        if (tempNode.Model.NodeName == metaData.DisplayName)
                        {
                            tempNode.IsExpanded = true;
                            tempNode.IsSelected = true;
                            break;
                        }
                    }
                    NotifyPropertyChange();
                    return;
                }
                GraphCategoryClick(metaData);
            }
        }

        public void GraphCategoryClick(GraphLibModel.GraphMetaData metaData)
        {
            CurrentGraph = metaData;
            NotifyPropertyChange();
        }
        /// <summary>
        /// Re-reads the graph-level command guards after CurrentGraph changes, since they depend on
        /// whether a file or a folder is selected.
        /// </summary>
        private void NotifyPropertyChange()
        {
            NotifyOfPropertyChange(() => CanAddGraph);
            NotifyOfPropertyChange(() => CanEditGraph);
            NotifyOfPropertyChange(() => CanRenameGraph);
            NotifyOfPropertyChange(() => CanDeleteGraph);
            NotifyOfPropertyChange(() => CanSelectAndExit);
            NotifyOfPropertyChange(() => CanImportToCurrentProjectCategory);
            NotifyOfPropertyChange(() => CanAddToFavoritesCategory);
        }

        #endregion

        #region Status

        /// <summary>
        /// Builds the status list for the selected graph from a folder named after its thumbnail.
        /// For C:\Lib\Thumbnails\Pump.png that folder is C:\Lib\Thumbnails\Pump. A graph with no
        /// such folder gets a single "Status0" entry that reuses its own image and file.
        /// </summary>
        private ObservableCollection<GraphLibModel.GraphMetaData> GetGraphStatus()
        {
            if (CurrentGraph == null || CurrentGraph.DisplayType == GraphLibModel.DisplayType.Dir)
            {
                return null;
            }
            ObservableCollection<GraphLibModel.GraphMetaData> statusCollections = new ObservableCollection<GraphLibModel.GraphMetaData>();
            var curThumbnailDirectory = new DirectoryInfo(CurrentGraph.ImagePath.Replace(".png", ""));
            var statusIndex = 0;

            if (!curThumbnailDirectory.Exists)
            {

                var statusItem = new GraphLibModel.GraphMetaData
                {
                    ActualName = CurrentGraph.ActualName,
                    DisplayName = $@"{StringParser.Parse("${res:FenviDor.HMI.GraphStatusCollection_Status}")}0",
                    FsvgDir = CurrentGraph.FsvgDir,
                    DisplayType = CurrentGraph.DisplayType,
                    ImagePath = CurrentGraph.ImagePath
                };
                statusCollections.Add(statusItem);
                return statusCollections;
            }

            var fileInfos = curThumbnailDirectory.GetFiles(@"*.png");
            // Natural ordering keeps "Status" numbering aligned with file names such as 1.png,
            // 2.png, 10.png.
            Array.Sort(fileInfos, (x, y) => StrCmpLogicalW(x.Name, y.Name));

            foreach (var file in fileInfos)
            {
                var statusItem = new GraphLibModel.GraphMetaData
                {
                    ActualName = file.Name.Replace(".png", ""),
                    DisplayName = $@"{StringParser.Parse("${res:FenviDor.HMI.GraphStatusCollection_Status}")}{statusIndex.ToString()}",
                    DisplayType = GraphLibModel.DisplayType.File,
                    ImagePath = file.FullName,
                    FsvgDir = file.FullName.Replace(@"Thumbnails\", "").Replace(@"\" + file.Name, "") + ".fsvg",
                };
                statusIndex++;
                statusCollections.Add(statusItem);
            }
            return statusCollections;
        }

        #endregion

        #region Category

        /// <summary>
        /// Renames the selected category folder through a dialog. Nothing happens on cancel or when
        /// the name is unchanged.
        /// </summary>
        public void RenameCategroyNode()
        {
            var pathString = CurrentSelectedNode.Model.DirPath;
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var conditionViewModel = new CreateGraphDirectoryViewModel(pathString, CurrentSelectedNode.Model.NodeName, true);

            if (windowManager.ShowDialog(conditionViewModel) == true)
            {
                if (CurrentSelectedNode.Model.NodeName != conditionViewModel.Name)
                {
                    CurrentSelectedNode.Name = conditionViewModel.Name;
                    CurrentSelectedNode.Model.NodeName = conditionViewModel.Name;
                    // The on-disk rename reports the new folder path. The node's DirPath is
                    // updated from it before the list is reloaded, because GetMetaData reads that
                    // path.
                    GraphLibModel.GraphLibTreeNode.RenameDirertory(pathString, conditionViewModel.Name, out var newPath);
                    CurrentSelectedNode.Model.DirPath = newPath;
                    var metaTempNode = CurrentSelectedNode.Model;
                    CurrentSelectedNodeMetaData = GetMetaData(metaTempNode.DirPath);
                    NotifyOfPropertyChange(() => CurrentSelectedNodeMetaData);
                    CurrentGraph = CurrentSelectedNodeMetaData.FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// Asks for confirmation, with "No" as the default button, and adds a not-empty warning
        /// when the folder lists any sub-folder or graph. On "Yes" it deletes the folder and then
        /// detaches the node from its parent in the tree.
        /// </summary>
        public void DeleteCategroyNode()
        {
            StringBuilder sb = new StringBuilder();
            if (GetMetaData(CurrentSelectedNode.Model.DirPath).Count > 0)
            {
                sb.Append(string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_NotEmptyCategroy}"), CurrentSelectedNode.Name));
            }
            sb.Append(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_DeleteCategroy}"));
            if (Torvoto.Presentation.Services.MessageService.Show(sb.ToString(), ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_MessageBoxTitle}"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                GraphLibModel.GraphLibTreeNode.DeleteDirertory(CurrentSelectedNode.Model.DirPath);
                CurrentSelectedNode.Parent.RemoveChild(CurrentSelectedNode);
            }
        }

        /// <summary>
        /// Creates a sub-category under the selected node. The model node is built first so that
        /// its DirPath can be used to create the folder on disk.
        /// </summary>
        public void AddCategroyNode()
        {
            var pathString = CurrentSelectedNode.Model.DirPath;
            var conditionViewModel = new CreateGraphDirectoryViewModel(pathString, null, false);
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            if (windowManager.ShowDialog(conditionViewModel) == true)
            {
                var treenode = GraphLibModel.GraphLibTreeNode.AddFavoritesSubCategory(pathString, conditionViewModel.Name);
                GraphLibModel.GraphLibTreeNode.CreateDirertory(treenode.DirPath);
                var nodeInfo = GraphLibModel.GraphLibInfoNew.GetGraphLibTreeNode(treenode);
                // Inserted at index 0 so the new category appears first, then the parent is
                // expanded and the new node is selected to bring it into view.
                CurrentSelectedNode.InsertChild(0, nodeInfo);
                CurrentSelectedNode.IsExpanded = true;
                nodeInfo.IsSelected = true;
            }
        }

        /// <summary>
        /// Only a Favorites root accepts new sub-categories. A null selection makes both
        /// comparisons false.
        /// </summary>
        public bool CanAddCategroyNode => CurrentSelectedNode?.Model.CategoryType == GraphLibModel.GraphLibCategoryType.Favorites &&
                                          CurrentSelectedNode?.Model.NodeType == GraphLibModel.NodeType.Root;

        /// <summary>
        /// Rename, and by extension delete, is limited to Favorites sub-categories, so root
        /// categories cannot be renamed or removed.
        /// </summary>
        public bool CanRenameCategroyNode => CurrentSelectedNode?.Model.CategoryType == GraphLibModel.GraphLibCategoryType.Favorites &&
                                             CurrentSelectedNode?.Model.NodeType == GraphLibModel.NodeType.Sub;

        public bool CanDeleteCategroyNode => CanRenameCategroyNode;

        #endregion

        #region Graph

        /// <summary>
        /// Opens the create dialog on the project's graphics folder and closes this library dialog
        /// only when creation is confirmed.
        /// </summary>
        public void AddGraph()
        {
            var graphCreateViewModel = new GraphCreateViewModel(_currentProjectGraphDir);
            var dlgconfirm = Caliburn.Micro.IoC.Get<IWindowManager>();
            var dlgret = dlgconfirm.ShowDialog(graphCreateViewModel);
            if (dlgret == true)
            {
                TryClose();
            }
        }

        /// <summary>
        /// Loads the selected graph, points its configuration folder at the current project and
        /// opens it in the editor before closing the library dialog.
        /// </summary>
        public void EditGraph()
        {
            var curPath = CurrentGraph.FsvgDir;
            var graph = GraphInfo.FetchAsChild(curPath);
            graph.GraphConfigDir = _currentProjectGraphDir;
            HMIGraphLibraryLibService.OpenGraph(graph);
            TryClose();
        }

        public void RenameGraph()
        {
            var curPath = CurrentGraph.FsvgDir;
            var graph = GraphInfo.FetchAsChild(curPath);
            var displayType = CurrentGraph.DirType;
            var declName = CurrentGraph.FsvgDir;
            var declRealName = CurrentGraph.DisplayName;
            var declRealGraphName = CurrentGraph.ActualName;
            // Strips "Name.fsvg" from the full path to get the containing folder with its trailing
            // separator. For example, C:\Lib\Pump.fsvg with ActualName Pump gives C:\Lib\.
            var curPathString = declName.Replace(declRealGraphName + ".fsvg", string.Empty).Trim();
            graph.GraphConfigDir = curPathString;

            // A graph that is open in an editor is not renamed. The user gets a message and
            // nothing is changed.
            if (Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryViewService>().IsGraphOpened(graph.Id))
            {
                MessageService.ShowMessage(ICSharpCode.Core.StringParser.Parse("${res:GraphLibrary.RenameGraph.GraphAlreadyOpenedMessage}"));
                return;
            }

            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var conditionViewModel = new RenameGraphViewModel(graph, declRealName);
            if (windowManager.ShowDialog(conditionViewModel) == true && graph.Name != conditionViewModel.Model.Name)
            {
                // The position is kept so the renamed entry can be put back in the same place
                // after the old entry is removed.
                var index = CurrentSelectedNodeMetaData.IndexOf(CurrentGraph);
                CurrentSelectedNodeMetaData.Remove(CurrentGraph);

                // Each file step has its own try block, so a failure is logged and the remaining
                // steps still run. The list is updated either way.
                try
                {
                    graph.Name = conditionViewModel.Model.Name;
                    graph.Save();
                    var origFileName = Path.Combine(curPathString, conditionViewModel.Model.Name + ".fsvg");
                    File.Move(declName, origFileName);
                }
                catch (Exception)
                {
                    ICSharpCode.Core.LoggingService.Error($"{declName} rename failed.");
                }
                try
                {
                    // The old preview image is deleted rather than moved. The new entry's
                    // ImagePath points to a preview named after the new graph.
                    var delImagePath = Path.Combine(curPathString, @"Thumbnails", declRealName + ".png");
                    File.Delete(delImagePath);
                }
                catch (Exception)
                {
                    ICSharpCode.Core.LoggingService.Error($"{Path.Combine(curPathString, "Thumbnails", declRealName + ".png")} rename failed.");
                }

                try
                {
                    var delDirectoryPath = Path.Combine(curPathString, "Thumbnails", declRealName);
                    Directory.Delete(delDirectoryPath, true);
                }
                catch (Exception)
                {
                    ICSharpCode.Core.LoggingService.Error("Directory " + Path.Combine(curPathString, "Thumbnails", declRealName) + " rename failed.");
                }
                CurrentSelectedNodeMetaData.Insert(index, new GraphLibModel.GraphMetaData
                {
                    ActualName = conditionViewModel.Model.Name,
                    DirType = displayType,
                    DisplayName = conditionViewModel.Model.Name,
                    DisplayType = GraphLibModel.DisplayType.File,
                    ImagePath = Path.Combine(curPathString, "Thumbnails", conditionViewModel.Model.Name + ".png"),
                    FsvgDir = curPathString + "\\" + conditionViewModel.Model.Name + ".fsvg",
                });
                // Reselecting the new entry goes through the CurrentGraph setter, which rebuilds
                // the status list for the renamed graph.
                CurrentGraph = CurrentSelectedNodeMetaData[index];
            }
        }

        /// <summary>
        /// Deletes the selected graph: the list entry, the .fsvg file, its preview image, its id in
        /// the thumbnail config map and its status thumbnail folder. It then asks the view service
        /// to close the graph. A graph that is open in an editor is refused before anything is
        /// removed.
        /// </summary>
        public void DeleteGraph()
        {
            var curPath = CurrentGraph.FsvgDir;
            var graph = GraphInfo.FetchAsChild(curPath);

            PerfLog.AddPerfLog("Delete Graph: " + graph.Name, LogType.ProjectUI);

            if (Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryViewService>().IsGraphOpened(graph.Id))
            {
                MessageService.ShowMessage(ICSharpCode.Core.StringParser.Parse("${res:GraphLibrary.RenameGraph.GraphAlreadyOpenedMessage}"));
                return;
            }

            var declName = CurrentGraph.FsvgDir;
            var declRealName = CurrentGraph.DisplayName;
            var declRealGraphName = CurrentGraph.ActualName;
            var curPathString = declName.Replace(declRealGraphName + ".fsvg", string.Empty).Trim();
            graph.GraphConfigDir = curPathString;

            CurrentSelectedNodeMetaData.Remove(CurrentGraph);

            File.Delete(declName);
            File.Delete(Path.Combine(curPathString, "Thumbnails", declRealName + ".png"));

            // ThumbnailConfigs.xml maps graph ids to thumbnail data. It is loaded, the deleted
            // graph's id is removed, and the file is saved back so no entry is left for a graph
            // that no longer exists.
            var thumbnailConfigIds = DataContractSerializerHelper.LoadDto<System.Collections.Generic.Dictionary<Guid, string>>(Path.Combine(curPathString, "Thumbnails\\ThumbnailConfigs.xml"));
            thumbnailConfigIds.Remove(graph.Id);
            DataContractSerializerHelper.SaveDto(thumbnailConfigIds, Path.Combine(curPathString, "Thumbnails\\ThumbnailConfigs.xml"));

            var thumbDir = Path.Combine(curPathString, "Thumbnails", declRealName);
            if (Directory.Exists(thumbDir))
            {
                Directory.Delete(thumbDir, true);
            }

            Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryViewService>().CloseGraph(graph.Id);
        }

        /// <summary>
        /// Adding and editing graphs are tied to the CurrentProject category, because both work on
        /// the project's graphics folder.
        /// </summary>
        public bool CanAddGraph => CurrentSelectedNode?.Model.CategoryType == GraphLibModel.GraphLibCategoryType.CurrentProject;

        public bool CanEditGraph => CanAddGraph;

        /// <summary>
        /// Rename and delete need an editable category (CurrentProject, Favorites or Custom) and a
        /// selected graph file rather than a sub-folder.
        /// </summary>
        public bool CanRenameGraph => (CurrentSelectedNode?.Model.CategoryType == GraphLibModel.GraphLibCategoryType.CurrentProject
                                      || CurrentSelectedNode?.Model.CategoryType == GraphLibModel.GraphLibCategoryType.Favorites
                                      || CurrentSelectedNode?.Model.CategoryType == GraphLibModel.GraphLibCategoryType.Custom)
                                      && CurrentGraph?.DisplayType == GraphLibModel.DisplayType.File;

        public bool CanDeleteGraph => CanRenameGraph;

        #endregion

        /// <summary>
        /// Closing with a result is allowed only when a graph file, not a folder, is selected.
        /// </summary>
        public bool CanSelectAndExit => CurrentGraph != null && CurrentGraph.DisplayType == GraphLibModel.DisplayType.File;

        public void SelectAndExit()
        {
            // Passing true closes the dialog with a positive result, which tells the caller to use
            // CurrentGraph.
            TryClose(true);
        }

        public void ImportToCurrentProjectCategory()
        {
            // The "== true" comparison treats a missing project the same as a failed import, so
            // the success message appears only after a real import.
            if (HmiServices.ProjectService.CurrentProject?.Services.ProjectGraphLibraryService.ImportWithoutShowingGraphLibDialog(CurrentGraph) == true)
            {
                ICSharpCode.Core.MessageService.ShowMessage(StringParser.Parse("${res:HmiConfig_TextLibImported}"), StringParser.Parse("${res:MessageBox_CaptionTip}"));
            }
        }

        /// <summary>
        /// Shows the add-to-favorites dialog for the selected graph. If that dialog reports a new
        /// directory, the Favorites library is reloaded and any top-level categories it lacks are
        /// merged into the tree.
        /// </summary>
        public void AddToFavoritesCategory()
        {
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var graph = GraphInfo.FetchAsChild(CurrentGraph.FsvgDir);
            var declName = CurrentGraph.FsvgDir;
            var declRealGraphName = CurrentGraph.ActualName;
            var curPathString = declName.Replace(declRealGraphName + ".fsvg", string.Empty).Trim();
            graph.GraphConfigDir = curPathString;
            graph.Name = CurrentGraph.ActualName;
            var graphCategoryViewModel = new FenviDor.Components.Parts.SwitchPart.AddToFavoritesCategoryViewModel(graph);
            windowManager.ShowDialog(graphCategoryViewModel);
            if (graphCategoryViewModel.IsAddDirectory)
            {
                var graphLibRoot = GraphLibModel.GraphLibInfoNew.GetGraphLibTreeNode(new GraphLibModel.GraphLibTreeNode().RefeshFavoritesLib());
                // The second top-level child of the root is treated as the Favorites root.
                // Refreshed categories are added under it only when no existing child has the same
                // Name, so repeated calls do not create duplicates.
                var temp = GraphLibTreeNode.Children[1] as GraphLibModel.GraphLibInfoNew;
                for (int i = 0; i < graphLibRoot.Children.Count; i++)
                {
                    var node = graphLibRoot.Children[i];
                    if (temp.Children.All(p => (p as GraphLibModel.GraphLibInfoNew).Name != (node as GraphLibModel.GraphLibInfoNew).Name))
                        temp.AddChild(node);
                }
            }
        }

        /// <summary>
        /// Importing into the project is offered for graph files in any category except
        /// CurrentProject itself. A null node or null model counts as "not CurrentProject".
        /// </summary>
        public bool CanImportToCurrentProjectCategory => (CurrentSelectedNode == null || CurrentSelectedNode.Model?.CategoryType != GraphLibModel.GraphLibCategoryType.CurrentProject)
                                                   && CurrentGraph?.DisplayType == GraphLibModel.DisplayType.File;

        /// <summary>
        /// Likewise, adding to favorites is offered for graph files outside the Favorites category.
        /// </summary>
        public bool CanAddToFavoritesCategory => (CurrentSelectedNode == null || CurrentSelectedNode.Model?.CategoryType != GraphLibModel.GraphLibCategoryType.Favorites)
                                                 && CurrentGraph?.DisplayType == GraphLibModel.DisplayType.File;


        #endregion

        protected override object CreateView()
        {
            return new GraphLibViewNew();
        }
    }
}
