/*
 * Gives the HMI access to the graphs of the current project's graph library and imports graphs
 * into it. Lookups by id go through GraphCategory's current-project search, while lookups by name
 * and listings use the library's current project category. Every import path ends in ImportCore,
 * which loads the source .fsvg and checks for a same-named file in the project's HMI\Lib\Graphics
 * folder. On a clash it lets the user rename, replace or cancel through the view service, which
 * also shows the dialogs for picking a graph or a status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Services;
using FenviDor.HMI.GraphLibModel;
using FenviDor.Model;
using Reversible;

namespace FenviDor.HMI
{
    public class ProjectGraphLibraryService : IProjectGraphLibraryService
    {
        private readonly IGraphLibraryLanguageService _graphLibraryLanguageService;
        [NotNull] private readonly GraphLibInfo _graphLibInfo;
        [NotNull] private readonly IGraphLibraryViewService _graphLibraryViewService;

        public ProjectGraphLibraryService([NotNull] GraphLibInfo graphLibInfo,
            [NotNull] IGraphLibraryViewService graphLibraryViewService,
            [NotNull] IGraphLibraryLanguageService graphLibraryLanguageService)
        {
            _graphLibInfo = graphLibInfo ?? throw new ArgumentNullException(nameof(graphLibInfo));
            _graphLibraryViewService = graphLibraryViewService ?? throw new ArgumentNullException(nameof(graphLibraryViewService));
            _graphLibraryLanguageService =
                graphLibraryLanguageService ?? throw new ArgumentNullException(nameof(graphLibraryLanguageService));
        }

        /// <summary>
        /// An empty Guid is rejected; otherwise this is true when the current project holds a graph
        /// with this id.
        /// </summary>
        public bool Exists(Guid id)
        {
            if (id.IsEmpty())
            {
                throw new ArgumentException("id can not be empty.", "id");
            }
            return GraphCategory.FindCurrentProjectGraph(id) != null;
        }

        public IVectorGraphic GetVectorGraphic(Guid id)
        {
            return GetObservableVectorGraphic(id);
        }

        public IVectorGraphic GetVectorGraphic(string name)
        {
            return _graphLibInfo.CurrentProjectGraphCategory.GetGraph(name);
        }

        /// <summary>
        /// Returns null when the current project has no graph with this id.
        /// </summary>
        public IObservableVectorGraphic GetObservableVectorGraphic(Guid id)
        {
            return GraphCategory.FindCurrentProjectGraph(id);
        }

        public IStatusVectorGraphic GetStatusVectorGraphic(Guid id, int index)
        {
            return GetObservableStatusVectorGraphic(id, index);
        }

        /// <summary>
        /// A negative index throws and an unknown graph returns null. Since Index is the position
        /// in the status collection, at most one status matches, and an index past the end yields
        /// null.
        /// </summary>
        public IObservableStatusVectorGraphic GetObservableStatusVectorGraphic(Guid id, int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            var graphInfo = GraphCategory.FindCurrentProjectGraph(id);
            if (graphInfo == null)
            {
                return null;
            }
            return graphInfo.GraphStatuses.SingleOrDefault(t => t.Index == index);
        }

        /// <summary>
        /// Returns null when the dialog is cancelled, or when ImportCore returns null because the
        /// user kept an existing graph.
        /// </summary>
        public IVectorGraphic Import()
        {
            var metaData = _graphLibraryViewService.ShowSelectGraphDialog(GraphLibraryDialogType.SystemAndFavorites, null);
            return metaData != null ? ImportCore(metaData) : null;
        }

        /// <summary>
        /// False when the user chose to leave an existing same-named graph unchanged.
        /// </summary>
        public bool ImportWithoutShowingGraphLibDialog(IGraphMetaData graphMeataData)
        {
            return ImportCore(graphMeataData) != null;
        }

        /// <summary>
        /// Accepts only GraphInfo sources; the graph name serves as both display name and actual
        /// name, and its file is the source to load.
        /// </summary>
        public IVectorGraphic Import(IVectorGraphic source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            var info = source as GraphInfo;
            if (info == null)
            {
                throw new InvalidOperationException("only support IVectorGraphic that is GraphInfo.");
            }

            var metaData = new GraphMetaData
            {
                DisplayName = info.Name,
                ActualName = info.Name,
                FsvgDir = info.FileName,
            };
            return ImportCore(metaData);
        }

        /// <summary>
        /// A status whose graph already belongs to the project is returned as is; otherwise its
        /// graph is imported and the status at the same position in the imported graph is returned,
        /// or null if the import was cancelled.
        /// </summary>
        public IStatusVectorGraphic ImportOrSelectStatusVector(string defaultGraphCategory = null)
        {
            var graphStatusInfo = _graphLibraryViewService.ShowSelectGraphStatusDialog(GraphLibraryDialogType.All,
                defaultGraphCategory);
            if (graphStatusInfo == null)
            {
                return null;
            }
            var graphInfo = graphStatusInfo.GraphInfo;
            if (IsProjectGraph(graphInfo.Id))
            {
                return graphStatusInfo;
            }

            var systemDir = new DirectoryInfo(GraphLibraryPaths.SystemGraphLibDir).FullName;
            // A substring test on the full file path decides whether the graph came from the
            // system library, which in turn decides whether its display name is localized.
            var isFromSystemDir = graphInfo.FileName.Contains(systemDir);
            var metaData = new GraphMetaData
            {
                ActualName = graphInfo.Name,
            };
            metaData.DisplayName = isFromSystemDir
                ? _graphLibraryLanguageService.GetSystemGrpahName(string.Empty, graphInfo.Name)
                : graphInfo.Name;
            metaData.FsvgDir = graphInfo.FileName;

            var vectorGraphic = ImportCore(metaData);
            return vectorGraphic?.GraphStatuses[graphStatusInfo.Index];
        }

        /// <summary>
        /// Runs with transaction recording suppressed, so the import is not recorded as a
        /// reversible step. The target file is the project folder plus HMI\Lib\Graphics plus the
        /// display name plus .fsvg, for example &lt;project&gt;\HMI\Lib\Graphics\Pump.fsvg. With no
        /// open project, the relative HMI\Lib\Graphics folder is used.
        /// </summary>
        private GraphInfo ImportCore(IGraphMetaData graphMeataData)
        {
            using (Transaction.SuppressRecording)
            {
                //1.如果当前存在指定名字的图元对象,则弹出图元导入的对话窗口;如果仅仅是覆盖当前的图元库对象则更新当前的图元对象,否则重命名后存放.
                var graphDisplayName = graphMeataData.DisplayName;
                var graphInfo = GraphInfo.FetchAsChild(graphMeataData.FsvgDir);
                graphInfo.GraphConfigDir = graphMeataData.GetFsvgPath().Trim();
                var projDir = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;

                var graphLibrariesDir = Path.Combine(projDir != null ? (string)projDir : string.Empty,
                    @"HMI\Lib\Graphics");
                var graphFileName = Path.Combine(graphLibrariesDir,
                    graphMeataData.DisplayName + ".fsvg");
                // On a clash, Rename copies the loaded graph under the new name into the same
                // folder. Replace overwrites the existing graph and returns the existing object,
                // NoChanges returns null, and any other choice throws.
                if (new FileInfo(graphFileName).Exists)
                {
                    var rawGraphInfo = GraphInfo.FetchAsChild(graphFileName);
                    rawGraphInfo.GraphConfigDir = graphLibrariesDir;
                    var result = _graphLibraryViewService.ShowGraphConflictDialog(rawGraphInfo, graphInfo,
                        graphDisplayName);
                    switch (result.Type)
                    {
                        case GraphConflictHandleType.Rename:
                            return GraphCategory.CopyGraphToCategory(graphInfo, result.NewName, graphLibrariesDir);
                        case GraphConflictHandleType.Replace:

                            rawGraphInfo.ReplaceAndSave(graphInfo);
                            return rawGraphInfo;
                        case GraphConflictHandleType.NoChanges:
                            return null;
                        default:
                            throw new InvalidOperationException("not supported GraphConflictHandleType.");
                    }
                }
                // With no clash, the graph is copied under its display name into the current
                // project category's directory.
                return GraphCategory.CopyGraphToCategory(graphInfo, graphDisplayName,
                    _graphLibInfo.CurrentProjectGraphCategory.Dir);
            }
        }

        /// <summary>
        /// True when the graph with this id belongs to the current project.
        /// </summary>
        private bool IsProjectGraph(Guid id)
        {
            return GraphCategory.GetCurrentProjectGraphByGraphId(id) != null;
        }

        public IEnumerable<IVectorGraphic> GetVectorGraphics()
        {
            return _graphLibInfo.CurrentProjectGraphCategory.GetGraphs();
        }

        /// <summary>
        /// Leaves the whole batch operation to the view service.
        /// </summary>
        public void BatchAddGraphs()
        {
            _graphLibraryViewService.BatchAddGraphs();
        }
    }
}
