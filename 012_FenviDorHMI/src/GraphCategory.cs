/*
 * Models a tree of graph-library categories backed by folders of .fsvg files, built through CSLA
 * data-portal child factories. A root node fetches the current-project, favorites, system and
 * custom branches, and each branch lists its subfolders and .fsvg files as child categories; shape
 * categories load their graphs lazily. Lookups by graph id walk this tree depth-first, and in one
 * mode they go through static caches filled from the project's ThumbnailConfigs.xml, which maps
 * graph ids to file names. Copy and move helpers write .fsvg files on disk, assign fresh ids and
 * keep that map in step. A name rule checks category names against file-name limits and sibling
 * folders, and saving cascades to child categories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.HMI
{
    /// <summary>
    /// Instances come only from the static factories, since the constructor is private. Name, Text
    /// and Dir mean different things per Type: a ProjectShape's Name includes the .fsvg extension
    /// while its Text does not, and a FavoritesSub's Dir already ends in its own folder name.
    /// </summary>
    [Serializable]
    public class GraphCategory : ModelBase<GraphCategory>
    {
        #region Public Properties

        /// <summary>
        /// Validated by the Lambda rule in AddBusinessRules; for folder categories it is the folder
        /// name, for shape categories the file name with extension.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// Display label; the name rule compares it with Name to tell this category's own folder
        /// apart from a sibling folder.
        /// </summary>
        public static readonly PropertyInfo<string> TextProperty = RegisterProperty<string>(c => c.Text);

        public string Text
        {
            get { return GetProperty(TextProperty); }
            set { SetProperty(TextProperty, value); }
        }

        public static readonly PropertyInfo<string> DirProperty = RegisterProperty<string>(c => c.Dir);

        public string Dir
        {
            get { return GetProperty(DirProperty); }
            // Written by the factories, AddCategroyDir, RenameCategroyDir and MoveShapeCategory;
            // each change raises OnPropertyChanged, which cascades to shape children of a
            // FavoritesSub.
            private set { SetProperty(DirProperty, value); }
        }


        public static readonly PropertyInfo<GraphCategoryType> TypeProperty = RegisterProperty<GraphCategoryType>(c => c.Type);

        public GraphCategoryType Type
        {
            get { return GetProperty(TypeProperty); }
            // LoadProperty stores the value without running rules or raising a change
            // notification.
            private set { LoadProperty(TypeProperty, value); }
        }

        public GraphCategory ParentCategory
        {
            // A child's Parent is its containing GraphCategoryCollection, whose own Parent is the
            // owning category, so this reaches two levels up.
            get { return Parent.Parent as GraphCategory; }
        }

        public static readonly PropertyInfo<GraphCategoryCollection> ChildCategoriesProperty = RegisterProperty<GraphCategoryCollection>(c => c.ChildCategories,
            RelationshipTypes.Child);

        public GraphCategoryCollection ChildCategories
        {
            get { return GetProperty(ChildCategoriesProperty); }
            private set { LoadProperty(ChildCategoriesProperty, value); }
        }

        public static readonly PropertyInfo<GraphCollection> GraphsProperty = RegisterProperty<GraphCollection>(c => c.Graphs,
            RelationshipTypes.Child | RelationshipTypes.LazyLoad);

        public GraphCollection Graphs
        {
            get
            {
                // The first read fetches the graph collection for this category and stores it
                // through the private setter, which also raises a change notification.
                if (FieldManager.FieldExists(GraphsProperty) == false)
                {
                    Graphs = GraphCollection.FetchAsChild(this);
                }

                // If the stored value is null, a new collection is fetched and returned without
                // being stored, so every such read fetches again.
                return GetProperty(GraphsProperty) ?? GraphCollection.FetchAsChild(this);
            }

            private set
            {
                LoadProperty(GraphsProperty, value);
                OnPropertyChanged(GraphsProperty);
            }
        }

        /// <summary>
        /// 可以完全描述的文本
        /// </summary>
        public string FullText
        {
            get
            {
                // Adds only one ancestor level. Example: a category "Valve" whose parent is
                // "Pumps" yields "Pumps\Valve", while a category directly under the Root returns
                // its own Text.
                if (ParentCategory.Type != GraphCategoryType.Root)
                {
                    return ParentCategory.Text + "\\" + Text;
                }

                return Text;
            }
        }

        public void CheckRules()
        {
           // Re-runs every rule, including the name rule below; the overload that takes a property
           // runs only the rules attached to that property.
           BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
           BusinessRules.CheckRules(property);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The single rule on Name checks in order and stops at the first failure: trimming,
            // empty name, invalid file-name characters, length, and for FavoritesSub a clash with
            // a sibling folder on disk.
            this.BusinessRules.AddRule(new Lambda(NameProperty, t =>
            {
                var c = t.Target as GraphCategory;
                string newName = c.Name.Trim();
                // The trimmed name is written back only when whitespace was actually removed, e.g.
                // " Pumps " becomes "Pumps"; an already trimmed name is not reassigned.
                if (newName.Length < c.Name.Length)
                {
                    c.Name = newName;
                }

                if (c.Name == string.Empty)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_Rule1}"));
                    return;
                }

                // Every invalid character found is appended once, followed by a space, in the
                // order of the platform's invalid-character list rather than the order in the
                // name, and the result is formatted into the error message.
                var invalidChars = Path.GetInvalidFileNameChars();
                var invalid = new StringBuilder();
                foreach (var chr in invalidChars)
                {
                    if (c.Name.Contains(chr))
                    {
                        invalid.Append(chr);
                        invalid.Append(" ");
                    }
                }
                if (invalid.Length > 0)
                {
                    t.AddErrorResult(string.Format(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_Rule2}"), invalid));
                    return;
                }
                // More than 64 characters fails; exactly 64 passes.
                if (c.Name.Length > 64)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_Rule3}"));
                    return;
                }
                // Only FavoritesSub categories check for sibling folders on disk.
                if (c.Type == GraphCategoryType.FavoritesSub)
                {
                    DirectoryInfo dir = new DirectoryInfo(c.Dir);
                    // The folder searched is the favorites user folder itself when Dir is that
                    // folder, otherwise Dir's parent, which holds this category's siblings.
                    if (dir.FullName != Path.Combine(GraphLibraryPaths.FavoritesGraphLibDir, GetCurrentUserName()))
                    {
                        dir = dir.Parent;
                    }

                    if (dir.Exists)
                    {
                        foreach (var item in dir.GetDirectories())
                        {
                            if (item.Name == c.Name)
                            {
                                // A sibling folder with the new Name is a conflict unless that
                                // name equals Text, which holds for the category's own unchanged
                                // folder. Example: Text "Valves" renamed to "Pumps" while a
                                // "Pumps" folder exists fails; keeping "Valves" passes.
                                if (item.Name != c.Text)
                                {
                                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_Rule4}"));
                                    return;
                                }
                            }
                        }
                    }
                }
            }));
        }

        public bool IsVector
        {
            get
            {
                // True as soon as one graph reports IsVector; an empty collection gives false.
                // Reading Graphs may trigger the lazy fetch.
                var flag = false;

                if (Graphs!= null)
                {
                    foreach (var item in Graphs)
                    {
                        if (item.IsVector)
                        {
                            flag = true;
                            break;
                        }
                    }
                }

                return flag;
            }
        }

        
        public bool CanChangeColor
        {
            get
            {
                // Same scan as IsVector, using each graph's CanChangeColor.
                var flag = false;

                if (Graphs != null)
                {
                    foreach (var item in Graphs)
                    {
                        if (item.CanChangeColor)
                        {
                            flag = true;
                            break;
                        }
                    }
                }

                return flag;
            }
        }

        #endregion

        public string ProjectDir
        {
            // Set only when a Root category is fetched; on every other category it stays null.
            get; private set;
        }

        [NotNull]
        public GraphInfo GetGraph(Guid graphId)
        {
            // After the id check, searches like FindGraph (including its cache mode) but throws
            // GraphNotFoundException instead of returning null.
            IdentifierConstraint.GraphLibrary.CheckIdArgument(graphId, "graphId");
            
            var graph = FindGraph(graphId);
            if (graph == null)
            {
                throw new GraphNotFoundException(graphId);
            }

            return graph;
        }

        [NotNull]
        public IEnumerable<GraphInfo> GetGraphs()
        {
            // Collects only the graphs of direct child categories; this category's own Graphs and
            // deeper levels are not included.
            return ChildCategories.SelectMany(childCategory => childCategory.Graphs);
        }


        [CanBeNull]
        public GraphInfo FindGraph(Guid graphID)
        {
            // Depth-first search starting at this category.
            return FindGraph(graphID, this);
        }

        public static GraphInfo FindCurrentProjectGraph(Guid graphID)
        {
            // Searches only the category resolved through the thumbnail map, so a graph the map
            // does not bind to an existing .fsvg file gives null.
            var category = GetCurrentProjectGraphByGraphId(graphID);
            if (category == null)
            {
                return null;
            }

            return FindGraph(graphID, category);
        }

        /// <summary>
        /// 在工程图库中查找是否有该图
        /// </summary>
        /// <param name="graphID">图元id</param>
        /// <returns>返回在工程图库中的图</returns>
        public static GraphCategory GetCurrentProjectGraphByGraphId(Guid graphID)
        {
            // When isOpenWindowShow is set, thumbnailDic is reused and reloaded only when empty or
            // lacking the id. After a reload, GraphInfoCacheDic is warmed for every mapped id;
            // each FindCurrentProjectGraph call re-enters this method but now finds its key in the
            // fresh map, so it does not reload again.
            if (isOpenWindowShow)
            {
                if (thumbnailDic.Count <= 0||!thumbnailDic.ContainsKey(graphID))
                {
                    thumbnailDic.Clear();
                    // Records the project folder in the shared projectName field; the map file
                    // sits at <project>\HMI\Lib\Graphics\Thumbnails\ThumbnailConfigs.xml.
                    projectName = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
                    var taskDir = projectName;
                    thumbnailDic = DataContractSerializerHelper.LoadDto<Dictionary<Guid, String>>(
                        Path.Combine(Path.Combine(Path.Combine(
                        taskDir != null ? (string) taskDir : string.Empty, @"HMI\Lib\Graphics"), "Thumbnails")
                        , "ThumbnailConfigs.xml"));
                    foreach (var item in thumbnailDic)
                    {
                        var picId = FindCurrentProjectGraph(item.Key);
                        if (picId != null)
                        {
                            // Only ids not yet cached are added, so an existing cache entry is not
                            // replaced here.
                            if (!GraphInfoCacheDic.ContainsKey(item.Key))
                            {
                                GraphInfoCacheDic.Add(item.Key, picId);
                            }
                        }
                    }
                }
                return GetGraphCategoryByFileName(thumbnailDic.ContainsKey(graphID) ? thumbnailDic[graphID] : string.Empty);
            }
            else
            {
                // Outside cache mode the map file is read on every call, and thumbnailDic is
                // cleared but not refilled, so a later cache-mode call reloads it.
                thumbnailDic.Clear();
                var taskDir = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
                var loadedThumbnails = DataContractSerializerHelper.LoadDto<Dictionary<Guid, String>>(
                    Path.Combine(Path.Combine(Path.Combine(
                    taskDir != null ? (string)taskDir : string.Empty, @"HMI\Lib\Graphics"), "Thumbnails")
                    , "ThumbnailConfigs.xml"));
                return GetGraphCategoryByFileName(loadedThumbnails.ContainsKey(graphID) ? loadedThumbnails[graphID] : string.Empty);
            }
        }

        /// <summary>
        /// 通过图元的名字，路径获取该图元
        /// </summary>
        /// <param name="imageName">不带后缀的文件名字</param>
        /// <param name="targetDir">目录名</param>
        /// <returns></returns>
        public static GraphCategory GetGraphCategoryByFileName(string imageName, string targetDir = null)
        {
            // With no folder given, uses the graphics folder of the cached HmiProject, or the
            // system library folder when there is no project. HmiProject is read from the project
            // service only while null, so once set it is reused on later calls.
            if (string.IsNullOrEmpty(targetDir))
            {
                if (HmiProject == null)
                {
                    HmiProject = HmiServices.ProjectService.CurrentProject;
                }

                targetDir = HmiProject == null
                    ? GraphLibraryPaths.SystemGraphLibDir
                    : Path.Combine((string)HmiProject.ProjectInformation.ProjectDirectory, @"HMI\Lib\Graphics");
            }
            // imageName carries no extension; e.g. "Pump" looks for Pump.fsvg inside targetDir.
            var graphPath = Path.Combine(targetDir, imageName + ".fsvg");
            if (!File.Exists(graphPath))
            {
                return null;
            }

            try
            {
                var fileInfo = new FileInfo(graphPath);
                // Wraps the file as a ProjectShape category whose Name keeps the extension and
                // whose Text does not.
                var graph = GraphCategory.FetchAsChild(fileInfo.Name, Path.GetFileNameWithoutExtension(fileInfo.FullName),
                    targetDir, GraphCategoryType.ProjectShape);
                return graph;
            }
            catch
            {
                // Any failure while fetching yields null, the same result as a missing file.
                return null;
            }
        }

        private static GraphInfo FindGraph(Guid graphID, GraphCategory category)
        {
            // An id rejected by the IsEmpty check yields null without searching.
            if (graphID.IsEmpty())
            {
                return null;
            }

            GraphInfo result = null;
            // In cache mode a cached entry is returned only if it has at least one status; an
            // entry with zero statuses is evicted and the tree is searched instead. Results found
            // by the tree search are not added to the cache here.
            if (isOpenWindowShow)
            {
                if (GraphInfoCacheDic.ContainsKey(graphID))
                {
                    if (GraphInfoCacheDic[graphID].GraphStatuses.Count > 0)
                    {
                        result = GraphInfoCacheDic[graphID];
                        return result;
                    }
                    else
                    {
                        GraphInfoCacheDic.Remove(graphID);
                    }
                }
            }
            else
            {
                // Outside cache mode the cache is cleared on every call, including each recursive
                // step.
                GraphInfoCacheDic.Clear();
            }
            var graphs = category.Graphs;
            if (graphs != null)
            {
                // The first graph in this category with a matching Id wins.
                foreach (var graph in graphs.Where(item => item.Id == graphID))
                {
                    result = graph;
                    break;
                }
            }

            // Child categories are then searched in collection order, depth-first, stopping at the
            // first hit.
            if (result == null && category.ChildCategories != null)
            {
                foreach (var childCategory in category.ChildCategories)
                {
                    result = FindGraph(graphID, childCategory);
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        [CanBeNull]
        public GraphStatusInfo FindGraphStatus(Guid graphId, int statusId)
        {
            GraphInfo graph = FindGraph(graphId);
            if (graph == null)
            {
                return null;
            }

            // SingleOrDefault throws InvalidOperationException if two statuses share the index; it
            // returns null when none matches.
            return graph.GraphStatuses.SingleOrDefault(t => t.Index == statusId);
        }



        /// <summary>
        /// Returns the insertion index that keeps the parent's children ordered by ordinal Text.
        /// Example: children [Sub "A", Sub "C", Shape "x"]: inserting FavoritesSub "B" gives 1,
        /// inserting ProjectShape "w" gives 2.
        /// </summary>
        public static int GetChildCategoryIndex(GraphCategory parent, GraphCategory child)
        {
            int index = 0;
            int childCount = parent.ChildCategories.Count;
            // Subfolders form a leading sorted block: the scan stops at the first node that is not
            // a FavoritesSub or whose Text sorts at or after the child's.
            if (child.Type == GraphCategoryType.FavoritesSub)
            {
                for (index = 0; index < childCount; index++)
                {
                    var node = parent.ChildCategories[index];
                    if (node.Type != child.Type ||
                        string.CompareOrdinal(node.Text, child.Text) >= 0)
                    {
                        break;
                    }
                }
            }
            else if (child.Type == GraphCategoryType.ProjectShape)
            {
                // Shapes skip every non-ProjectShape node and stop at the first ProjectShape whose
                // Text sorts at or after the child's; if there is none, the index is the end.
                for (index = 0; index < childCount; index++)
                {
                    var node = parent.ChildCategories[index];
                    if (node.Type == child.Type && string.CompareOrdinal(node.Text, child.Text) >= 0)
                    {
                        break;
                    }
                }
            }

            // Any other child type gets index 0.
            return index;
        }

        /// <summary>
        /// 复制图表
        /// </summary>
        /// <param name="sourceGraph"></param>
        /// <param name="destCategory"></param>
        /// <returns></returns>
        public static GraphInfo CopyGraphToCategory(GraphInfo sourceGraph, GraphCategory destCategory)
        {
            // Keeps the source graph's name and copies into the destination category's folder.
            return CopyGraphToCategory(sourceGraph, sourceGraph.Name, destCategory.Dir);
        }

        /// <summary>
        /// 复制图表
        /// </summary>
        /// <param name="sourceGraph"></param>
        /// <param name="newName"></param>
        /// <param name="destPath"></param>
        /// <returns></returns>
        [NotNull]
        public static GraphInfo CopyGraphToCategory(GraphInfo sourceGraph, string newName, string destPath)
        {
            var destDir = new DirectoryInfo((destPath));
            // The destination folder is created when missing.
            if (!destDir.Exists)
            {
                destDir.Create();
            }

            string destFile = Path.Combine(destPath, newName + ".fsvg");
            // Overwrites an existing file of the same name in the destination.
            File.Copy(sourceGraph.FileName, destFile, true);
            // The returned graph is loaded from the copied file; the source object is not changed.
            var graph = GraphInfo.FetchAsChild(destFile);
            graph.GraphConfigDir = destPath;
            //在复制文档的时候会如果同时复制会出现相同的guid，导致缺图，其他文档的相同图都会被替换
            graph.Id = Guid.NewGuid();
            graph.Name = newName;
            graph.Save();

            // The thumbnail map is then updated under the graph's name, binding the new id.
            CreateAndInsertThumbnails(graph.Name, destPath, graph);
            return graph;
        }

        [NotNull]
        public static GraphInfo CopyGraphToCategoryV2(GraphInfo sourceGraph, string newName, string destPath)
        {
            // Unlike CopyGraphToCategory, no file is copied: the source object itself is
            // retargeted, written to the new path and returned, and the thumbnail map is not
            // touched.
            var destDir = new DirectoryInfo((destPath));
            if (!destDir.Exists)
            {
                destDir.Create();
            }
            var destFileName = Path.Combine(destPath, newName + ".fsvg");
            sourceGraph.GraphConfigDir = destPath;
            sourceGraph.UpdateFileName(destFileName);
            //如果状态列表不为空的时候，更改路径 避免在破裂对象的时候图片丢失
            if (sourceGraph.GraphStatuses?.Count>0)
            {
                sourceGraph.GraphStatuses.ForEach(x=>{ x.GraphInfo.UpdateFileName(destFileName); });
            }

            // The new id is assigned before SaveToFile, so the written file carries it.
            sourceGraph.Id = Guid.NewGuid();
            sourceGraph.Name = newName;
            sourceGraph.SaveToFile(destFileName);
          
            return sourceGraph;
        }

        /// <summary>
        /// 将工程图库的图元移动到全局图库和自定义图库
        /// </summary>
        /// <param name="shape">图元分类</param>
        /// <param name="destCategory">目标图库</param>
        public static bool MoveShapeCategory(GraphCategory shape, GraphCategory destCategory)
        {
            // Only a ProjectShape moving into Favorites or a FavoritesSub is handled; any other
            // combination changes nothing and returns false.
            bool result = false;
            if (shape.Type == GraphCategoryType.ProjectShape)
            {
                if (destCategory.Type == GraphCategoryType.Favorites || destCategory.Type == GraphCategoryType.FavoritesSub)
                {
                    // Expects the shape to wrap at least one graph; the old file path is captured
                    // before Dir and the graph name change, so the file can be moved afterwards.
                    string sourceName = shape.Graphs[0].FileName;
                    // Detached from its old parent while ParentCategory still resolves.
                    shape.ParentCategory.ChildCategories.Remove(shape);
                    shape.Dir = destCategory.Dir;
                    shape.Save();
                    // The graph takes the category's Text as its name, the file is moved to the
                    // path the graph reports after that rename, and only then is the graph saved.
                    shape.Graphs[0].Name = shape.Text;
                    File.Move(sourceName, shape.Graphs[0].FileName);
                    shape.Graphs[0].Save();
                    // Inserted at its sorted position before the destination category is saved.
                    int index = GetChildCategoryIndex(destCategory, shape);
                    destCategory.ChildCategories.Insert(index, shape);
                    destCategory.Save();
                    result = true;
                }
            }
            return result;
        }

        public void AddCategroyDir()
        {
            // Example: Dir "Fav" with Name "Pumps" becomes "Fav\Pumps". CreateDirectory does not
            // fail if the folder already exists.
            string targetDir = System.IO.Path.Combine(Dir, Name);
            Dir = targetDir;
            Directory.CreateDirectory(targetDir);
        }

        public bool RenameCategroyDir()
        {
            bool ret = false;
            // The target is a sibling of the current folder named after Name; the comparison is
            // ordinal, so a case-only change still moves. Directory.Move throws if the target
            // exists, and Dir changes only after a successful move.
            string targetDir = System.IO.Path.Combine(Directory.GetParent(Dir).FullName, Name);
            if (targetDir != Dir)
            {
                Directory.Move(Dir, targetDir);
                Dir = targetDir;
                ret = true;
            }
            return ret;
        }

        public void DeleteCategroyDir()
        {
            // Deletes the folder and everything in it; Dir keeps its old value.
            Directory.Delete(Dir, true);
        }

        private GraphCategory()
        {
        }

        public static GraphCategory CreateAsChild(string text)
        {
            return DataPortal.CreateChild<GraphCategory>(text);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Create(string text)
        {
            using (BypassPropertyChecks)
            {
                // Pads the text with one space on each side, e.g. "Pumps" becomes " Pumps ". Only
                // Text is set; Type and ChildCategories stay unset.
                Text = " " + text + " ";
            }
        }

        public static GraphCategory CreateFavoritesSubCategory(string parentCategoryDir, string name)
        {
            return CreateAsChild(parentCategoryDir, name, GraphCategoryType.FavoritesSub);
        }

        public static GraphCategory CreateProjectShapeCategory(string parentCategoryDir, string name)
        {
            return CreateAsChild(parentCategoryDir, name, GraphCategoryType.ProjectShape);
        }

        public static GraphCategory CreateAsChild(string parentCategoryDir, string name, GraphCategoryType graphCategoryType)
        {
            // Routed by argument shape to the three-argument Child_Create.
            return DataPortal.CreateChild<GraphCategory>(parentCategoryDir, name, graphCategoryType);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Create(string parentCategoryDir, string name, GraphCategoryType type)
        {
            // Property checks are bypassed, so the name rule does not run during creation.
            using (BypassPropertyChecks)
            {
                Text = name;
                Type = type;

                ChildCategories = GraphCategoryCollection.FetchAsChild();

                // These types get only Text, Type and an empty child collection.
                if (type == GraphCategoryType.Root || type == GraphCategoryType.System ||
                    type == GraphCategoryType.Favorites ||
                    type == GraphCategoryType.SystemSub)
                {
                    return;
                }

                switch (type)
                {
                    // Dir includes the new folder, which is not created here.
                    case GraphCategoryType.FavoritesSub:
                        Name = name;
                        Dir = Path.Combine(parentCategoryDir, Name);
                        break;
                    case GraphCategoryType.ProjectShape:
                        // Name gets the extension, e.g. "Pump" becomes "Pump.fsvg"; Dir is the
                        // parent folder itself, and the graphs are fetched at once.
                        Name = name + ".fsvg";
                        Dir = parentCategoryDir;
                        Graphs = GraphCollection.FetchAsChild(this);
                        break;
                }
            }
        }

        public static GraphCategory GetRootCategory(string projectDir)
        {
            // Both this and GetCurrentProjectCategory route to the two-argument Child_Fetch by
            // argument shape.
            return DataPortal.FetchChild<GraphCategory>(projectDir, GraphCategoryType.Root);
        }

        public static GraphCategory GetCurrentProjectCategory(string projectDir)
        {
            return DataPortal.FetchChild<GraphCategory>(projectDir, GraphCategoryType.CurrentProject);
        }

        [UsedImplicitly]
        private void Child_Fetch(string projectDir, GraphCategoryType categoryType)
        {
            using (BypassPropertyChecks)
            {
                // Root has an empty Dir and four branches in fixed order: current project,
                // favorites, system, custom. Each branch is built now, so fetching the Root reads
                // all library folders.
                if (categoryType == GraphCategoryType.Root)
                {
                    ProjectDir = projectDir;
                    Name = StringParser.Parse("${res:FenviDor.HMI.GraphCategory_RootNode}");
                    Text = Name;
                    Dir = string.Empty;
                    Type = GraphCategoryType.Root;
                    ChildCategories = GraphCategoryCollection.FetchAsChild();

                    ChildCategories.Add(GetCurrentProjectCategory(projectDir));
                    ChildCategories.Add(GetFavoritesCategory());
                    ChildCategories.Add(GetSystemCategory());
                    ChildCategories.Add(GetCustomCategory());
                }

                // ChildCategories is left empty here. The project's .fsvg files are read only to
                // rebuild thumbnails when the Thumbnails folder is missing or has no subfolders,
                // and that temporary list is cleared afterwards.
                if (categoryType == GraphCategoryType.CurrentProject)
                {
                    Name = StringParser.Parse("${res:当前工程图库}");
                    Text = StringParser.Parse("${res:当前工程图库}");
                    Dir = System.IO.Path.Combine(projectDir, @"HMI\Lib\Graphics");
                    Type = GraphCategoryType.CurrentProject;
                    ChildCategories = GraphCategoryCollection.FetchAsChild();

                    var dir = new DirectoryInfo(Dir);
                    if (dir.Exists)
                    {
                        var thumbnailDir = new DirectoryInfo(Path.Combine(Dir, "Thumbnails"));
                        if (!thumbnailDir.Exists || thumbnailDir.GetDirectories().Length == 0)
                        {
                            var categories = GraphCategoryCollection.FetchAsChild();
                            foreach (var file in dir.GetFiles("*.fsvg"))
                            {
                                var shape = FetchAsChild(file.Name, Path.GetFileNameWithoutExtension(file.FullName),
                                    dir.FullName, GraphCategoryType.ProjectShape);

                                categories.Add(shape);
                            }


                            GraphLibThumbnailManager.CreateThumbnailsByFolder(Dir, categories);
                            categories.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 创建文档的时候根据最新的贴图重新创建图库类型
        /// </summary>
        /// <param name="sourceFileName"></param>
        /// <param name="dstDir"></param>
        /// <param name="graph"></param>
        public static void CreateAndInsertThumbnails(string sourceFileName, string dstDir, GraphInfo graph)
        {
            // With no Thumbnails folder under dstDir the method returns before reading or writing
            // the map.
            var thumbnailDir = new DirectoryInfo(Path.Combine(dstDir, "Thumbnails"));
            string configPath = Path.Combine(thumbnailDir.FullName, "ThumbnailConfigs.xml");
            if (!Directory.Exists(thumbnailDir.FullName))
            {
                return;
            }

            var dir = DataContractSerializerHelper.LoadDto<Dictionary<Guid, String>>(
                configPath);
            GraphLibThumbnailManager.CopyGraphCategoryAndCreateThumbnail(graph, thumbnailDir);
            // The id's old entry is dropped, or else the first entry already bound to this name,
            // then the id is added. Example: map {g1:"Pump"} and a new graph g2 named "Pump" ends
            // as {g2:"Pump"}. Removing first keeps Add from throwing on a duplicate key.
            if (dir.ContainsKey(graph.Id))
            {
                dir.Remove(graph.Id);
            }
            else if (dir.ContainsValue(graph.Name))
            {
                dir.Remove(dir.First(t => t.Value == graph.Name).Key);
            }
            //保证绑定的guid存在
            dir.Add(graph.Id, sourceFileName);

            DataContractSerializerHelper.SaveDto(dir, configPath);
        }

        public static GraphCategory GetSystemCategory()
        {
            // Name and Text use the same resource string; children are loaded by FetchFavorites as
            // SystemSub folders and SystemShape files.
            return FetchAsChild(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_SystemNode}"),
                StringParser.Parse("${res:FenviDor.HMI.GraphCategory_SystemNode}"), GraphLibraryPaths.SystemGraphLibDir,
                GraphCategoryType.System);
        }

        public static GraphCategory GetFavoritesCategory()
        {
            // Favorites live under a fixed user subfolder of the favorites library.
            string destDir = System.IO.Path.Combine(GraphLibraryPaths.FavoritesGraphLibDir, GetCurrentUserName());

            var favoritesDir = new DirectoryInfo(System.IO.Path.Combine(destDir, "Thumbnails"));
            // Thumbnails are built on first use: for the top-level shapes, then for each
            // FavoritesSub that lacks its own Thumbnails folder. Both paths return a freshly
            // fetched Favorites category.
            if (!favoritesDir.Exists || favoritesDir.GetDirectories().Length == 0)
            {
                var category = FetchAsChild(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_FavoritesNode}"),
                    StringParser.Parse("${res:FenviDor.HMI.GraphCategory_FavoritesNode}"),
                destDir, GraphCategoryType.Favorites);
                GraphLibThumbnailManager.CreateThumbnailsByFolder(
                    destDir,
                    category.ChildCategories.Where(t => t.Type == GraphCategoryType.ProjectShape));

                foreach (var child in category.ChildCategories.Where(t => t.Type == GraphCategoryType.FavoritesSub))
                {
                    var childDir = new DirectoryInfo(Path.Combine(child.Dir, "Thumbnails"));
                    if (!childDir.Exists)
                    {
                        GraphLibThumbnailManager.CreateThumbnailsByFolder(
                child.Dir,
                child.ChildCategories);
                    }
                }

                return category;
            }

            return FetchAsChild(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_FavoritesNode}"),
                StringParser.Parse("${res:FenviDor.HMI.GraphCategory_FavoritesNode}"),
                destDir, GraphCategoryType.Favorites);
        }

        public static GraphCategory GetCustomCategory()
        {
            string destDir = GraphLibraryPaths.CustomGraphDir;
            return FetchAsChild(StringParser.Parse("${res:FenviDor.HMI.GraphCategory_CustomNode}"),
                StringParser.Parse("${res:FenviDor.HMI.GraphCategory_CustomNode}"),
                destDir, GraphCategoryType.Custom);
        }

        public static GraphCategory FetchAsChild(string name, string text, string dir, GraphCategoryType type)
        {
            // Routed by argument shape to the four-argument Child_Fetch.
            return DataPortal.FetchChild<GraphCategory>(name, text, dir, type);
        }

        [UsedImplicitly]
        private void Child_Fetch(string name, string text, string dir, GraphCategoryType type)
        {
            using (BypassPropertyChecks)
            {
                Name = name;
                Text = text;
                Dir = dir;
                Type = type;
                ChildCategories = GraphCategoryCollection.FetchAsChild();

                // System and Favorites share one loader, as do SystemSub and FavoritesSub, with
                // Type choosing shape and subfolder types. Shape types load no children; their
                // graphs come lazily through Graphs.
                switch (Type)
                {
                    case GraphCategoryType.System:
                    case GraphCategoryType.Favorites:
                        FetchFavorites();
                        break;
                    case GraphCategoryType.SystemSub:
                    case GraphCategoryType.FavoritesSub:
                        FetchFavoritesSub();
                        break;
                    case GraphCategoryType.CustomSub:
                    case GraphCategoryType.Custom:
                        FetchCustom();
                        break;
                    case GraphCategoryType.Root:
                        break;
                }
            }
        }

        /// <summary>
        /// 获取收藏夹子目录
        /// </summary>
        private void FetchFavoritesSub()
        {
            // Loads one level of files only, no subfolders; a missing folder leaves no children.
            var dir = new DirectoryInfo(Dir);
            if (!dir.Exists)
            {
                return;
            }

            foreach (var file in dir.GetFiles("*.fsvg"))
            {
                GraphCategory shape = FetchAsChild(file.Name, Path.GetFileNameWithoutExtension(file.FullName),
                    dir.FullName, Type == GraphCategoryType.SystemSub
                    ? GraphCategoryType.SystemShape : GraphCategoryType.ProjectShape);

                ChildCategories.Add(shape);
            }
        }

        /// <summary>
        /// 获取收藏夹目录
        /// </summary>
        private void FetchFavorites()
        {
            // Subfolders are added first, then .fsvg files, each in the order the file system
            // returns them.
            var dir = new DirectoryInfo(Dir);
            if (dir.Exists)
            {
                foreach (var subdir in dir.GetDirectories())
                {
                    ChildCategories.Add(FetchAsChild(subdir.Name, subdir.Name, subdir.FullName, Type == GraphCategoryType.System
                        ? GraphCategoryType.SystemSub : GraphCategoryType.FavoritesSub));
                }

                foreach (var file in dir.GetFiles("*.fsvg"))
                {
                    GraphCategory shape = FetchAsChild(file.Name, Path.GetFileNameWithoutExtension(file.FullName),
                        dir.FullName, Type == GraphCategoryType.System
                        ? GraphCategoryType.SystemShape : GraphCategoryType.ProjectShape);

                    ChildCategories.Add(shape);
                }
            }
        }

        private void FetchCustom()
        {
            var dir = new DirectoryInfo(Dir);
            if (dir.Exists)
            {
                // Unlike the favorites loaders, entries are sorted by name. Subfolders become
                // CustomSub, which fetches through this method again, so custom trees nest to any
                // depth; files are always SystemShape.
                foreach (var subdir in dir.GetDirectories().OrderBy(p => p.Name))
                {
                    ChildCategories.Add(FetchAsChild(subdir.Name, subdir.Name,
                        subdir.FullName, GraphCategoryType.CustomSub));
                }

                foreach (var file in dir.GetFiles("*.fsvg").OrderBy(p => p.Name))
                {
                    GraphCategory shape = FetchAsChild(file.Name, Path.GetFileNameWithoutExtension(file.FullName),
                        dir.FullName, GraphCategoryType.SystemShape);

                    ChildCategories.Add(shape);
                }
            }
        }

        public override GraphCategory Save()
        {
            return base.SaveCore();
        }

        private void SaveInternal()
        {
            // Saving cascades only to ChildCategories; Graphs are saved separately.
            DataPortal.UpdateChild(ChildCategories);
        }

        protected override void Child_Insert()
        {
            base.Child_Insert();
            // Children are saved after the base insert, and the update path below follows the same
            // order.
            SaveInternal();
        }

        protected override void Child_Update()
        {
            base.Child_Update();
            SaveInternal();
        }

        public IEnumerable<Guid> GetIds()
        {
            // Recursive over all descendants; Union removes duplicate ids, and reading Graphs may
            // trigger each category's lazy fetch.
            return ChildCategories.SelectMany(x => x.GetIds()).Union(Graphs?.Select(x=>x.Id) ?? Enumerable.Empty<Guid>());
        }
        #region Helper

        public static string GetCurrentUserName()
        {
            // Always returns the same string, so every favorites path uses one shared subfolder.
            return "common";
        }

        public string GetGraphFileName(string graphName)
        {
            // Example: Dir "Fav\Pumps" and "Valve" give "Fav\Pumps\Valve.fsvg".
            return Path.Combine(Dir, graphName + ".fsvg");
        }

        #endregion

        protected override bool CanPropertyBeReferenced(IPropertyInfo propertyInfo)
        {
            // For Graphs the answer depends only on whether this is the CurrentProject category;
            // every other property defers to the base.
            if (ReferenceEquals(propertyInfo, GraphsProperty))
            {
                return Type == GraphCategoryType.CurrentProject;
            }
            else
            {
                return base.CanPropertyBeReferenced(propertyInfo);
            }
        }

        public bool ExistsGraph(string graphName)
        {
            // Checks only direct shape children, case-insensitively against the name with
            // extension, e.g. "pump" matches "Pump.fsvg".
            return ChildCategories.Any(t =>
                (t.Type == GraphCategoryType.SystemShape || t.Type == GraphCategoryType.ProjectShape) &&
                t.Name.Equals(graphName + ".fsvg", StringComparison.InvariantCultureIgnoreCase));
        }

        public bool ExistsGraph(Guid id)
        {
            // Recursive id search, subject to FindGraph's cache mode.
            return FindGraph(id) != null;
        }

        [CanBeNull]
        public GraphInfo GetGraph(string graphName)
        {
            GraphInfo result = null;
            // Returns the first graph of the first matching direct shape child, or null when none
            // matches.
            var category = ChildCategories.FirstOrDefault(t =>
                (t.Type == GraphCategoryType.SystemShape || t.Type == GraphCategoryType.ProjectShape) &&
                t.Name.Equals(graphName + ".fsvg", StringComparison.InvariantCultureIgnoreCase));
            if (category != null)
            {
                result = category.Graphs[0];
            }

            return result;
        }

        
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == DirProperty.Name)
            {
                // When a FavoritesSub's Dir changes, for example through RenameCategroyDir, each
                // ProjectShape child takes the same folder.
                if (Type == GraphCategoryType.FavoritesSub)
                {
                    foreach (var child in ChildCategories)
                    {
                        if (child.Type == GraphCategoryType.ProjectShape)
                        {
                            // The child's Dir is set before RenameGraph runs with each graph's
                            // current name, so that call sees the new folder. The child is a
                            // ProjectShape, so its own Dir change does not cascade further.
                            child.Dir = Dir;
                            foreach (var category in child.Graphs)
                            {
                                category.RenameGraph(category.Name);
                            }
                        }
                    }
                }
            }
        }

        #region 缩略图配置文件路径
        /// <summary>
        /// 当前工程目录
        /// </summary>
        public static DirectoryName projectName = null;
        /// <summary>
        /// 缩略图配置文件配置的文档图元信息 虽然索引到文档的绝对路径 但只获取相对于图库文件夹
        /// </summary>
        public static Dictionary<Guid, string> thumbnailDic = new Dictionary<Guid, string>();
        /// <summary>
        /// 图库信息的缓存dic
        /// </summary>
        public static Dictionary<Guid, GraphInfo> GraphInfoCacheDic = new Dictionary<Guid, GraphInfo>();
        /// <summary>
        /// 在图椐窗口打开之后需要获取缓存数据
        /// </summary>
        public static bool isOpenWindowShow = false;
        /// <summary>
        /// 图库相关的工程实例信息
        /// </summary>
        public static IHmiProject HmiProject = null;
        #endregion
    }
}
