// Stand-in for the IDE host's file commands (ICSharpCode.SharpDevelop.Commands,
// ICSharpCode.SharpDevelop.Project.Commands) that the add-in runs itself.
using System.Diagnostics;
using System.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace ICSharpCode.SharpDevelop.Commands
{
    public static class SaveFile
    {
        /// <summary>Writes the file through its view.</summary>
        public static void Save(OpenedFile file)
        {
            file.SaveToDisk();
        }
    }

    public class SaveAllFiles : AbstractMenuCommand
    {
        /// <summary>Saves every open view with unsaved changes: a view with its own save commands
        /// through them, any other file by file.</summary>
        public override void Run()
        {
            var workbench = WorkbenchSingleton.Workbench;
            if (workbench == null) return;
            foreach (var view in workbench.ViewContentCollection.ToList())
            {
                var custom = view as ICustomizedCommands;
                if (custom != null)
                {
                    if (view.IsDirty)
                        custom.SaveCommand();
                    continue;
                }
                foreach (var file in view.Files.Where(f => f.IsDirty).ToList())
                    SaveFile.Save(file);
            }
        }
    }
}

namespace ICSharpCode.SharpDevelop.Project.Commands
{
    public static class OpenFolder
    {
        /// <summary>Shows the folder in the system's file browser.</summary>
        public static void OpenFolderInExplorer(string folder)
        {
            Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
        }
    }
}
