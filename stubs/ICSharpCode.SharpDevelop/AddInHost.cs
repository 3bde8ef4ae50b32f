// Stand-in for the IDE host program's start (the host is not rebuilt): loads an add-in's manifest into the add-in
// tree, registers the makers of its pads and option panels, runs its start-up commands, hands the workbench its
// pads (its own outline pad among them), opens a project file through the add-in's project loader, runs a menu
// command by its id, and closes: the add-ins' closing handlers, then the workbench's unload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Project;

namespace ICSharpCode.SharpDevelop
{
    public static class AddInHost
    {
        public const string AutostartPath = "/Host/Autostart";
        public const string WorkbenchInitializedPath = "/Host/WorkbenchInitialized";
        public const string PadsPath = "/Host/Pads";
        public const string ProjectLoadersPath = "/Host/ProjectLoaders";
        public const string MainMenuPath = "/Host/MainMenu";
        public const string ClosingHandlersPath = "/Host/ClosingHandlers";

        /// <summary>Told of each start-up step that fails (its id and error); the start goes on with the next.</summary>
        public static event Action<string, Exception> StepFailed;

        public static AddIn Load(string manifestFile)
        {
            AddInTree.Doozers["Pad"] = (codon, caller) => new PadDescriptor(codon["class"], codon["title"] ?? codon.Id,
                codon["category"], () => (IPadContent)codon.AddIn.CreateObject(codon["class"]));
            AddInTree.Doozers["OptionPanel"] = (codon, caller) => new OptionPanelDescriptor(codon);
            return AddIn.Load(manifestFile);
        }

        /// <summary>Runs the start-up commands, gives the workbench the pads, then runs the workbench's start-up
        /// commands and shows the pads; the ids of the steps (and classes of the pads) that failed.</summary>
        public static IList<string> Start()
        {
            var failed = new List<string>();
            RunAll(AutostartPath, failed);
            var pads = WorkbenchSingleton.Workbench.PadContentCollection;
            foreach (var codon in AddInTree.GetTreeNode(PadsPath).Codons)
                pads.Add((PadDescriptor)codon.BuildItem(null));
            // The host's own pad beside the add-ins' ones (PadMenuBuilder lists it, OutlineService brings it forward).
            if (!pads.Any(p => p.Class == typeof(OutlinePad).FullName))
                pads.Add(new PadDescriptor(typeof(OutlinePad).FullName, "Outline", "Main", () => new OutlinePad()));
            RunAll(WorkbenchInitializedPath, failed);
            // Once the add-ins' services are there, each pad is shown (in the main window, docked).
            foreach (var pad in pads.ToList())
            {
                try
                {
                    WorkbenchSingleton.Workbench.WorkbenchLayout.ShowPad(pad);
                }
                catch (Exception e)
                {
                    failed.Add(pad.Class);
                    StepFailed?.Invoke(pad.Class, e);
                }
            }
            return failed;
        }

        static void RunAll(string path, List<string> failed)
        {
            foreach (var codon in AddInTree.GetTreeNode(path).Codons)
            {
                try
                {
                    Run(codon.BuildItem(null));
                }
                catch (Exception e)
                {
                    failed.Add(codon.Id);
                    StepFailed?.Invoke(codon.Id, e);
                }
            }
        }

        /// <summary>Runs a command of the tree; false when it is a WPF command that can't run now.</summary>
        public static bool Run(object command)
        {
            var wpfCommand = command as System.Windows.Input.ICommand;
            if (wpfCommand != null)
            {
                if (!wpfCommand.CanExecute(null))
                    return false;
                wpfCommand.Execute(null);
                return true;
            }
            var hostCommand = command as AbstractCommand;
            if (hostCommand == null)
                throw new InvalidOperationException(command + " is not a command.");
            hostCommand.Run();
            return true;
        }

        /// <summary>The menu item of the id ("Build", or with its menu, "File/SaveProject").</summary>
        public static Codon FindMenuItem(string id)
        {
            int slash = id.LastIndexOf('/');
            string menu = slash < 0 ? null : MainMenuPath + "/" + id.Substring(0, slash);
            string itemId = id.Substring(slash + 1);
            return AddInTree.Paths.Where(p => menu == null ? p.StartsWith(MainMenuPath + "/") : p == menu)
                .SelectMany(p => AddInTree.GetTreeNode(p).Codons)
                .FirstOrDefault(c => c.Id == itemId);
        }

        /// <summary>Runs the menu item of the id as a click on it would (MenuService.RunItem); false when its
        /// condition fails or it can't run now.</summary>
        public static bool RunCommand(string id)
        {
            var codon = FindMenuItem(id);
            if (codon == null)
                throw new TreePathNotFoundException(MainMenuPath + "/" + id);
            return ICSharpCode.Core.Presentation.MenuService.RunItem(codon, null);
        }

        /// <summary>The host's close step: runs each closing handler of the add-ins in turn; false when one
        /// cancels (the workbench stays and the handlers after it don't run).</summary>
        public static bool RunClosingHandlers()
        {
            foreach (var codon in AddInTree.GetTreeNode(ClosingHandlersPath).Codons.ToList())
            {
                var handler = (IClosingHandler)codon.BuildItem(null);
                handler.Run();
                if (handler.Cancel)
                    return false;
            }
            return true;
        }

        /// <summary>Closes the host: its main window where it has one (whose closing runs the close step), else the
        /// close step and then the workbench's unload. False when a closing handler cancelled.</summary>
        public static bool Close()
        {
            var workbench = WorkbenchSingleton.Workbench as DefaultWorkbench;
            if (workbench != null && workbench.HasMainWindow)
                return workbench.CloseMainWindow();
            if (!RunClosingHandlers())
                return false;
            WorkbenchSingleton.OnWorkbenchUnloaded();
            return true;
        }

        /// <summary>The extensions of the project files that the add-ins open.</summary>
        public static IEnumerable<string> ProjectExtensions
        {
            get { return AddInTree.GetTreeNode(ProjectLoadersPath).Codons.Select(c => c["extension"]); }
        }

        /// <summary>Hands the project file to the loader of its extension.</summary>
        public static void OpenProject(string fileName)
        {
            var codon = AddInTree.GetTreeNode(ProjectLoadersPath).Codons
                .FirstOrDefault(c => string.Equals(c["extension"], Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase));
            if (codon == null)
                throw new InvalidOperationException("No add-in opens " + fileName + ".");
            ((IProjectLoader)codon.BuildItem(null)).Load(fileName);
        }
    }

    /// <summary>A page of the options dialog as the manifest names it; the page is made on first use.</summary>
    sealed class OptionPanelDescriptor : IOptionPanelDescriptor
    {
        readonly Codon codon;
        IOptionPanel panel;

        public OptionPanelDescriptor(Codon codon)
        {
            this.codon = codon;
        }

        public string Label
        {
            get { return codon["label"] ?? codon.Id; }
        }

        public IEnumerable<IOptionPanelDescriptor> ChildOptionPanelDescriptors
        {
            get { return Enumerable.Empty<IOptionPanelDescriptor>(); }
        }

        public IOptionPanel OptionPanel
        {
            get { return panel ?? (panel = (IOptionPanel)codon.AddIn.CreateObject(codon["class"])); }
        }
    }
}
