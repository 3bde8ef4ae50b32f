using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    /// <summary>
    /// The project files opened last, newest first, kept one a line in RecentProjects.txt in the
    /// configuration folder. FsProjectService adds each project it loads; the recent-projects menu
    /// and the last-closed-project loader read the list.
    /// </summary>
    public class RecentProjects
    {
        private const string FileName = "RecentProjects.txt";

        private RecentProjects(List<string> projects)
        {
            Projects = projects;
        }

        public List<string> Projects { get; private set; }

        private static string StorePath
        {
            get { return Path.Combine(PathManager.ConfigDirectory, FileName); }
        }

        public static RecentProjects GetRecentProjects()
        {
            var path = StorePath;
            var projects = File.Exists(path)
                ? File.ReadAllLines(path).Where(line => !string.IsNullOrWhiteSpace(line)).ToList()
                : new List<string>();
            return new RecentProjects(projects);
        }

        /// <summary>Puts the file first (once) and writes the list back.</summary>
        public void Add(string projectFile)
        {
            var fullPath = Path.GetFullPath(projectFile);
            Projects.RemoveAll(p => string.Equals(p, fullPath, StringComparison.OrdinalIgnoreCase));
            Projects.Insert(0, fullPath);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
                File.WriteAllLines(StorePath, Projects);
            }
            catch (IOException ex)
            {
                LoggingService.Error("Writing the recent projects failed.", ex);
            }
        }
    }
}
