/*
 * Serves graph-library operations for the HMI. It does this mostly by opening modal dialogs
 * through the Caliburn.Micro window manager and reading the dialog's view model only when
 * ShowDialog returns true; otherwise it returns null or a NoChanges result. On construction it
 * upgrades the custom graph folder one time: it writes thumbnails and a name map for every .fsvg
 * file in the folder tree, then creates Version.txt as a marker. Opening, finding and closing a
 * graph's editor all look up workbench view contents by the graph's Id, so each graph has at most
 * one GraphViewContent opened here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.HMI.GraphLibModel;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign.AddIn;

namespace FenviDor.HMI
{
    public class HMIGraphLibraryLibService : IGraphLibraryService, IGraphLibraryViewService
    {
        public HMIGraphLibraryLibService()
        {
            // Runs on every construction, but it does work only while the marker file is absent.
            CheckCustomLibUpdate();
        }

        /// <summary>
        /// 检查并升级自定义库
        /// </summary>
        private void CheckCustomLibUpdate()
        {
            // Version.txt is written only after the thumbnail pass, so its presence means the
            // upgrade is done. If the custom folder does not exist, nothing happens.
            string versionFile = GraphLibraryPaths.CustomGraphDir + "\\Version.txt";
            DirectoryInfo graphCustomDirInfo = new DirectoryInfo(GraphLibraryPaths.CustomGraphDir);
            if(graphCustomDirInfo.Exists && !File.Exists(versionFile))
            {
                CreateThumbnails(graphCustomDirInfo);
                File.Create(versionFile);
            }
        }
        
        /// <summary>
        /// 为指定目录下所有符合要求的图件创建缩略图
        /// </summary>
        /// <param name="dirInfo">要创建缩略图的目录的实例</param>
        private void CreateThumbnails(DirectoryInfo dirInfo)
        {
            // The map file is written once per graph, so a failure partway through keeps the
            // entries already saved.
            foreach (var fileInfo in dirInfo.GetFiles("*.fsvg"))
            {
                GraphInfo graph = GraphInfo.FetchAsChild(fileInfo.FullName);
                DirectoryInfo subDirectoryInfo = new DirectoryInfo(dirInfo.FullName + "\\Thumbnails");
                if(!subDirectoryInfo.Exists)
                {
                    subDirectoryInfo.Create();
                }

                #region 创建分类与图件名称的映射文件

                string graphGuidFilePath = Path.Combine(subDirectoryInfo.FullName, "ThumbnailConfigs.xml");
                Dictionary<Guid, string> graphGuidDictionary;
                // An empty map is saved first, so the LoadDto call below always has a file to
                // read.
                if (!File.Exists(graphGuidFilePath))
                {
                    graphGuidDictionary = new Dictionary<Guid, string>();
                    DataContractSerializerHelper.SaveDto(graphGuidDictionary, graphGuidFilePath);
                }

                graphGuidDictionary = DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(graphGuidFilePath);

                #endregion

                graph.GraphConfigDir = dirInfo.FullName; //只在这个组件的生命周期内存在的路径，不会因为保存而被xml文件写入
                // If the file name without ".fsvg" differs from the stored name, "Status" is
                // removed from the name. Example: Valve.fsvg holding a graph named "ValveStatus"
                // is recorded as "Valve".
                if(fileInfo.Name.Replace(".fsvg", "") != graph.Name)
                {
                    graph.Name = graph.Name.Replace("Status", "");
                }

                GraphLibThumbnailManager.CopyGraphCategoryAndCreateThumbnail(graph, subDirectoryInfo);

                // Keeps each Id and each name once: it drops the entry with the same Id, or else
                // the first entry with the same name, then adds the graph. Example: the map {g1:
                // "Pump"} with graph g2 named "Pump" becomes {g2: "Pump"}.
                if(graphGuidDictionary.ContainsKey(graph.Id))
                {
                    graphGuidDictionary.Remove(graph.Id);
                }
                else if(graphGuidDictionary.ContainsValue(graph.Name))
                {
                    graphGuidDictionary.Remove(graphGuidDictionary.First(t => t.Value == graph.Name).Key);
                }
                graphGuidDictionary.Add(graph.Id, graph.Name);
                DataContractSerializerHelper.SaveDto(graphGuidDictionary, graphGuidFilePath);
            }
            // Subfolders are listed after the file loop, so the Thumbnails folder created above is
            // also visited.
            foreach (var subDirectoryInfo in dirInfo.GetDirectories())
            {
                CreateThumbnails(subDirectoryInfo);
            }
        }


        /// <summary>
        /// 打开HMI图形库编辑界面（菜单项）
        /// </summary>
        [Service("HMI.OpenHMIGraphLibView")]
        public static void OpenHMIGraphLibView()
        {
            ShowGraphLibViewNewDialog(new GraphLibViewModelNew(GraphLibType.Normal));
        }

        private static bool? ShowGraphLibViewNewDialog(GraphLibViewModelNew viewModel)
        {
            return IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }
        private static bool? ShowGraphLibViewDialog(GraphLibViewModel viewModel)
        {
            return IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// 打开只读图形库编辑界面（菜单项）
        /// </summary>
        [Service("HMI.OpenReadOnlyHMIGraphLibView")]
        public static void OpenReadOnlyHMIGraphLibView()
        {
            ShowGraphLibViewNewDialog(new GraphLibViewModelNew(GraphLibType.Example));
        }

        /// <summary>
        /// 从指定图形库中选择图件
        /// </summary>
        /// <returns></returns>
        [Service("HMI.SelectFromHMIGraphLib")]
        public static GraphInfo SelectFromHMIGraphLib()
        {
            GraphInfo graph = null;
            GraphLibViewModel viewModel = new GraphLibViewModel
            {
                ShowSelectAndExit = true
            };
            // A result of false or null leaves graph null.
            if(ShowGraphLibViewDialog(viewModel) == true)
            {
                graph = viewModel.CurrentGraph;
            }
            return graph;
        }

        /// <summary>
        /// 从指定只读图形库中选择图件
        /// </summary>
        /// <returns></returns>
        [Service("HMI.SelectFromReadOnlyHMIGraphLib")]
        public static GraphInfo SelectFromReadOnlyHMIGraphLib()
        {
            GraphInfo graph = null;
            GraphLibViewModelNew viewModel = new GraphLibViewModelNew(GraphLibType.Example);
            if(IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                GraphMetaData gm = viewModel.CurrentGraph;
                // The picked metadata holds only paths, so the full graph is loaded from FsvgDir,
                // and its config path is set from the trimmed .fsvg path.
                graph = GraphInfo.FetchAsChild(gm.FsvgDir);
                graph.GraphConfigDir = gm.GetFsvgPath().Trim();
            }
            return graph;
        }

        /// <summary>
        /// 从指定图形库中选择图件
        /// </summary>
        /// <returns></returns>
        [Service("HMI.SelectGraphStatusFromHMIGraphLib")]
        public static GraphStatusInfo SelectGraphStatusFromHMIGraphLib()
        {
            GraphStatusInfo graphStatus=null;
            GraphLibViewModel viewModel = new GraphLibViewModel
            {
                ShowSelectAndExit = true
            };
            if (IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                // Indexes the picked graph's statuses with the dialog's CurrentGraphStatusIndex,
                // so the dialog must return an index that exists.
                graphStatus = viewModel.CurrentGraph.GraphStatuses[viewModel.CurrentGraphStatusIndex];
            }
            return graphStatus;

        }

        /// <summary>
        /// 创建图件
        /// </summary>
        /// <returns></returns>
        [Service("HMI.CreateGraph")]
        public static GraphInfo CreateGraph()
        {
            GraphInfo graphInfo = null;
            // The dialog is rooted at the HMI\Lib\Graphics folder under the current project's
            // directory.
            var viewModel = new Components.Parts.SwitchPart.GraphCreateViewModel(Path.Combine((string)(ICSharpCode.Core.PathName)HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory,"HMI\\Lib\\Graphics"));
            if (IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                graphInfo = viewModel.Graph;
            }
            return graphInfo;
        }

        /// <summary>
        /// 通过图件分类创建图件
        /// </summary>
        /// <param name="category">图件分类</param>
        /// <returns></returns>
        [Service("HMI.CreateGraphByGraphCategory")]
        public static GraphInfo CreateGraphByGraphCategory(GraphCategory category)
        {
            GraphInfo graphInfo = null;
            var viewModel = new CreateGraphViewModel(category);
            if (IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                graphInfo = viewModel.Graph;
            }
            return graphInfo;
        }

        /// <summary>
        /// 打开指定图件，并切换到该图件界面
        /// </summary>
        /// <param name="graph">图件</param>
        [Service("HMI.OpenGraph")]
        public static void OpenGraph(GraphInfo graph)
        {
            OpenGraphAndSwitch(graph, true);
        }

        /// <summary>
        /// 打开指定图件
        /// </summary>
        /// <param name="graph">图件</param>
        /// <param name="switchToOpenedView">是否切换到已打开的视图</param>
        [Service("HMI.OpenGraphAndSwitch")]
        public static void OpenGraphAndSwitch([NotNull]GraphInfo graph, bool switchToOpenedView)
        {
            // If the graph is already open, no second view is made; the flag only decides whether
            // its window is brought to the front. Otherwise a new GraphViewContent is shown, and
            // the same flag is passed to ShowView.
            if (graph == null) throw new ArgumentNullException("graph");
            IViewContent openedView = WorkbenchSingleton.Workbench.ViewContentCollection.FirstOrDefault
                (t => t is GraphViewContent && ((GraphViewContent)t).Model.Id == graph.Id);
            if (openedView != null)
            {
                if (switchToOpenedView)
                    openedView.WorkbenchWindow.SelectWindow();
                return;
            }
            var content = new GraphViewContent(graph);
            WorkbenchSingleton.Workbench.ShowView(content, switchToOpenedView);

        }

        #region Static 方法

        /// <summary>
        /// 全选给定的TextBox中的内容。
        /// </summary>
        /// <param name="textBox">要处理的目标TextBox。</param>
        public static void TextBoxSelectAll(TextBox textBox)
        {
            Action j = () =>
            {
                textBox.Focus();
                textBox.SelectAll();
            };
            // Deferred at Background priority, so focus and selection run after work queued at
            // higher priorities, such as input and layout. This lets callers use it from inside an
            // event handler.
            textBox.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background, j);
        }

        #endregion

        #region IGraphLibraryViewService 成员

        /// <summary>
        /// Always opens the project library dialog, then returns the chosen metadata, or null when
        /// the dialog is not confirmed.
        /// </summary>
        public GraphMetaData ShowSelectGraphDialog(GraphLibraryDialogType graphLibraryDialogType = GraphLibraryDialogType.All, string defaultGraphCategory = null)
        {
            GraphMetaData graph =null;
            var viewModel = new GraphLibViewModelNew(GraphLibType.ProjectLib);
            if (IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                graph = viewModel.CurrentGraph;
            }
            return graph;
        }

        public GraphStatusInfo ShowSelectGraphStatusDialog(GraphLibraryDialogType graphLibraryDialogType = GraphLibraryDialogType.All, string defaultGraphCategory = null)
        {
            GraphStatusInfo graphStatus = null;
            var viewModel = new GraphLibViewModelNew(GraphLibType.Example);
            if (IoC.Get<IWindowManager>().ShowDialog(viewModel, null, null) == true)
            {
                GraphMetaData gm = viewModel.CurrentGraph;
                GraphInfo graph = GraphInfo.FetchAsChild(gm.FsvgDir);
                // Clamps the dialog's status index to the last status. Example: with 3 statuses
                // the upper bound is 2, so an index of 5 becomes 2.
                var graphCount = graph.GraphStatuses.Count-1;
                var statusIndex = graphCount<viewModel.CurrentStatusIndex? graphCount : viewModel.CurrentStatusIndex;
                graphStatus = graph.GraphStatuses[statusIndex];
            }
            return graphStatus;
        }

        public GraphConflictResult ShowGraphConflictDialog(GraphInfo oldGraph, GraphInfo newGraph, string oldGraphName=null)
        {
            if (oldGraph == null) throw new ArgumentNullException("oldGraph");
            if (newGraph == null) throw new ArgumentNullException("newGraph");

            // With no OK, or a solution other than Rename or overwrite (Replace), the result stays NoChanges.
            GraphConflictResult graphResult = new GraphConflictResult(GraphConflictHandleType.NoChanges);
            Components.Parts.SwitchPart.GraphConflictParameter parameter =
                new Components.Parts.SwitchPart.GraphConflictParameter(newGraph, oldGraph, oldGraphName){ ToCurrentProject = true };
            var viewModel = new Components.Parts.SwitchPart.GraphConflictViewModel(parameter);
            if(IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                // Maps the chosen solution: RenameSource gives Rename with the entered name,
                // CopySourceToDest gives Replace, and AbortSource gives NoChanges.
                if (parameter.Solution == Components.Parts.SwitchPart.GraphConflictSolution.RenameSource)
                {
                    graphResult = new GraphConflictResult(GraphConflictHandleType.Rename, parameter.NewName);
                }
                if (parameter.Solution == Components.Parts.SwitchPart.GraphConflictSolution.CopySourceToDest)
                {
                    graphResult = new GraphConflictResult(GraphConflictHandleType.Replace);
                }
                if (parameter.Solution == Components.Parts.SwitchPart.GraphConflictSolution.AbortSource)
                {
                    graphResult = new GraphConflictResult(GraphConflictHandleType.NoChanges);
                }
            }
            return graphResult;
        }

        public void OpenGraph(IObservableVectorGraphic graphic, bool switchToOpenedView = true)
        {
            // A graphic that is not a GraphInfo becomes null here, and OpenGraphAndSwitch then
            // throws ArgumentNullException.
            OpenGraphAndSwitch(graphic as GraphInfo, switchToOpenedView);
        }

        public bool IsGraphOpened(Guid id)
        {
            return WorkbenchSingleton.Workbench.ViewContentCollection.Any
                (t => t is GraphViewContent && ((GraphViewContent)t).Model.Id == id);
        }

        /// <summary>
        /// Returns false when no editor for the Id is open. Otherwise it asks the window to close
        /// and returns true.
        /// </summary>
        public bool CloseGraph(Guid id)
        {
            IViewContent openedView = WorkbenchSingleton.Workbench.ViewContentCollection.FirstOrDefault
                (t => t is GraphViewContent && ((GraphViewContent)t).Model.Id == id);
            if(openedView == null)
            {
                return false;
            }
            openedView.WorkbenchWindow.CloseWindow(true, true);
            return true;
        }

        public void BatchAddGraphs()
        {
            // The view model comes from the container, gets a localized title and is shown as a
            // dialog that cannot be resized.
            BatchAddGraphsViewModel batchAddGraphs = Torvoto.Infrastructure.IoC.Resolve<BatchAddGraphsViewModel>();
            batchAddGraphs.DisplayName = StringParser.Parse("${res:XML.MainMenu.StudioLibrary.BatchAddGraph}");
            FenviDor.Services.Fs.WindowManager.ShowDialog(batchAddGraphs, null, WindowManagerSettings.GetNoResizeDialogSettings(350, 110, false, false));
        }

        //未实现，因为已经没有必要更新存在打开图件了
        public void ForceUpdateWindowGraphs(Guid graphId)
        {
        }

        #endregion



    }
}
