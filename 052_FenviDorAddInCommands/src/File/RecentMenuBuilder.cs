/*
 * Builds the recent-projects submenu when the menu is requested. Paths that no longer exist on
 * disk are dropped, and the rest are numbered from 1. Clicking an entry loads that project. A
 * ProjectLoadException is shown in a message box, and other exceptions propagate.
 */
using System.Collections;
using System.Linq;
using System.Windows.Controls;
using FenviDor.Project;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;

namespace FenviDor.AddIn.Commands.File
{
    public class RecentMenuBuilder : IMenuItemBuilder
    {
        #region IMenuItemBuilder 成员

        public ICollection BuildItems(Codon codon, object owner)
        {
            var recentProjects = RecentProjects.GetRecentProjects();

            if (recentProjects != null && recentProjects.Projects.Count > 0)
            {
                // The array is sized to the filtered list, so numbering has no gaps. For example,
                // with recent entries a, b and c where b is missing, the headers are " 1 a" and "
                // 2 c".
                var projectFiles = recentProjects.Projects.Where(System.IO.File.Exists).ToList();
                var items = new object[projectFiles.Count];

                for (var i = 0; i < projectFiles.Count; i++)
                {
                    // A fresh local is declared on each iteration, so each click handler loads its
                    // own file rather than a shared loop value.
                    var recentFile = projectFiles[i];
                    var index = " " + (i + 1) + " ";
                    var item = new MenuItem { Header = index + recentFile };
                    item.Click += (c, e) =>
                    {
                        try
                        {
                            FsProjectService.LoadProject(recentFile);
                        }
                        catch (FenviDor.Hmi.Project.ProjectLoadException ex)
                        {
                            Torvoto.Presentation.Services.MessageService.Show(ex.Message,StringParser.Parse("${res:OpenProjectFailedCaption}"));
                        }
                    };
                    items[i] = item;
                }

                return items;
            }

            // Used when the recent list is null or empty, so the submenu gets no items.
            return new object[0];
        }

        #endregion
    }
}
