using System;
using System.IO;
using System.Linq;
using FenviDor.Project;
using FenviDor.View;

namespace FenviDor.HMI
{
    /// <summary>
    /// Dialog of the "batch add graphs" menu command (HMIGraphLibraryLibService.BatchAddGraphs). It copies every graph
    /// file (*.fsvg) of a chosen folder into the current project's graph library, one project shape category a graph, as
    /// CreateGraphViewModel adds a single new graph. A graph whose name the project library already holds is skipped.
    /// </summary>
    public sealed class BatchAddGraphsViewModel : ScreenBase<object>
    {
        private string _sourceDirectory;

        public string SourceDirectory
        {
            get { return _sourceDirectory; }
            set
            {
                if (value == _sourceDirectory) return;
                _sourceDirectory = value;
                NotifyOfPropertyChange(() => SourceDirectory);
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        public void Browse()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(SourceDirectory))
                    dialog.SelectedPath = SourceDirectory;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    SourceDirectory = dialog.SelectedPath;
            }
        }

        public bool CanOK
        {
            get { return !string.IsNullOrEmpty(SourceDirectory) && Directory.Exists(SourceDirectory); }
        }

        public void OK()
        {
            int skipped;
            BatchAddGraphs.AddGraphs(SourceDirectory, FsProjectService.CurrentProject.GraphLib.CurrentProjectGraphCategory, out skipped);
            TryClose(true);
        }

        protected override object CreateView()
        {
            return new BatchAddGraphsView();
        }
    }

    /// <summary>
    /// The copying of BatchAddGraphsViewModel, apart from its screen.
    /// </summary>
    public static class BatchAddGraphs
    {
        /// <summary>
        /// Copies each graph file (*.fsvg) of sourceDirectory into projectCategory as a project shape category of its
        /// own, skipping names the category already holds, and saves the category once at the end; the graphs added.
        /// </summary>
        public static int AddGraphs(string sourceDirectory, GraphCategory projectCategory, out int skipped)
        {
            if (projectCategory == null) throw new ArgumentNullException("projectCategory");
            int added = 0;
            skipped = 0;
            foreach (var file in Directory.GetFiles(sourceDirectory, "*.fsvg").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                if (projectCategory.ChildCategories.Any(c => string.Equals(c.Text, name, StringComparison.OrdinalIgnoreCase)))
                {
                    skipped++;
                    continue;
                }

                var sourceGraph = GraphInfo.FetchAsChild(file);
                GraphCategory graphCategory = GraphCategory.CreateProjectShapeCategory(projectCategory.Dir, name);
                GraphInfo graph = GraphCategory.CopyGraphToCategory(sourceGraph, name, graphCategory.Dir);
                graphCategory.Graphs.Add(graph);
                int index = GraphCategory.GetChildCategoryIndex(projectCategory, graphCategory);
                projectCategory.ChildCategories.Insert(index, graphCategory);
                added++;
            }

            if (added > 0)
                projectCategory.Save();
            return added;
        }
    }
}
