// Stand-in for the IDE host's WPF menu and tool bar services in ICSharpCode.Core.Presentation:
// the commands known by name, the items that the add-in tree holds under a path, and their labels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ICSharpCode.Core.Presentation
{
    /// <summary>A tree item that makes its menu items itself.</summary>
    public interface IMenuItemBuilder
    {
        ICollection BuildItems(Codon codon, object owner);
    }

    /// <summary>A menu or tool bar item whose text and state the host refreshes.</summary>
    public interface IStatusUpdate
    {
        void UpdateText();

        void UpdateStatus();
    }

    public static class MenuService
    {
        static readonly Dictionary<string, ICommand> knownCommands = new Dictionary<string, ICommand>();

        public static void RegisterKnownCommand(string name, ICommand command)
        {
            lock (knownCommands) knownCommands[name] = command;
        }

        public static ICommand GetKnownCommand(string name)
        {
            lock (knownCommands)
            {
                ICommand command;
                return knownCommands.TryGetValue(name, out command) ? command : null;
            }
        }

        /// <summary>The menu items of the tree path: items that are controls as they are, builders'
        /// items expanded, other commands as a MenuItem running them.</summary>
        public static IList CreateMenuItems(UIElement inputBindingOwner, object owner, string addInTreePath,
                                            string activationMethod = null, bool immediatelyExpandMenuBuildersForShortcuts = false)
        {
            var items = new ArrayList();
            foreach (Codon codon in AddInTree.GetTreeNode(addInTreePath).Codons)
            {
                object item = codon.BuildItem(owner);
                var builder = item as IMenuItemBuilder;
                if (builder != null)
                    items.AddRange(builder.BuildItems(codon, owner));
                else if (item is AbstractCommand)
                {
                    var command = (AbstractCommand)item;
                    command.Owner = owner;
                    items.Add(new MenuCommand(codon, command));
                }
                else if (item != null)
                    items.Add(item);
            }
            return items;
        }

        public static ContextMenu CreateContextMenu(object owner, string addInTreePath)
        {
            var menu = new ContextMenu();
            foreach (object item in CreateMenuItems(null, owner, addInTreePath))
                menu.Items.Add(item);
            return menu;
        }

        public static void ShowContextMenu(UIElement parent, object owner, string addInTreePath)
        {
            var menu = CreateContextMenu(owner, addInTreePath);
            menu.PlacementTarget = parent;
            menu.IsOpen = true;
        }

        /// <summary>A label with the host's "&amp;" access key mark in WPF's form ("_"); "&amp;&amp;" is a plain "&amp;".</summary>
        public static string ConvertLabel(string label)
        {
            return label == null ? null : label.Replace("_", "__").Replace("&&", "\u0001").Replace("&", "_").Replace("\u0001", "&");
        }
    }

    /// <summary>The menu item of a command codon: clicking it (or executing its Command) runs the command.</summary>
    public class MenuCommand : MenuItem
    {
        readonly Codon codon;

        public MenuCommand(Codon codon, AbstractCommand command)
        {
            this.codon = codon;
            Header = codon.Id;
            Command = new RunCommand(command);
        }

        /// <summary>The name the feature is tracked under: the command's class, else the codon's id.</summary>
        public string GetFeatureName()
        {
            return codon["class"] ?? codon.Id;
        }

        sealed class RunCommand : ICommand
        {
            readonly AbstractCommand command;

            public RunCommand(AbstractCommand command)
            {
                this.command = command;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                command.Run();
            }
        }
    }

    public static class ToolBarService
    {
        /// <summary>The resource key of the style that tool bar images take.</summary>
        public static readonly ResourceKey ImageStyleKey = new ComponentResourceKey(typeof(ToolBarService), "ImageStyle");
    }
}
