// Stand-in for the IDE host's WPF menu and tool bar services in ICSharpCode.Core.Presentation:
// the commands known by name, the items that the add-in tree holds under a path, built by their type
// (Separator, Menu, Command, CheckBox, Builder, Custom) and conditions, a menu's builders expanded when it opens, and their labels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>The menu items of the tree path by each item's type: a Separator, a Menu of the items under
        /// "path/id", a Builder's items (made now where immediatelyExpandMenuBuildersForShortcuts asks for it, as for a
        /// tool bar or a context menu made when shown; else a placeholder that the menu holding it expands each time it
        /// opens, SetMenuItems), a Custom item's control as it is, and a command (an AbstractCommand, an
        /// ICommand, or a known command by its "command" name) as a MenuItem running it, checkable where the
        /// command is. Items whose condition excludes them are left out.</summary>
        public static IList CreateMenuItems(UIElement inputBindingOwner, object owner, string addInTreePath,
                                            string activationMethod = null, bool immediatelyExpandMenuBuildersForShortcuts = false)
        {
            var items = new ArrayList();
            foreach (Codon codon in AddInTree.GetTreeNode(addInTreePath).Codons)
            {
                if (codon.GetFailedAction(owner) == ConditionFailedAction.Exclude)
                    continue;
                switch (codon["type"] ?? "Command")
                {
                    case "Separator":
                        items.Add(new Separator());
                        break;
                    case "Menu":
                        var menu = new MenuItem { Header = GetLabel(codon) };
                        SetMenuItems(menu, CreateMenuItems(inputBindingOwner, owner, addInTreePath + "/" + codon.Id));
                        items.Add(menu);
                        break;
                    case "Builder":
                        var builder = new MenuItemBuilderPlaceholder(codon, owner);
                        if (immediatelyExpandMenuBuildersForShortcuts)
                            items.AddRange(builder.BuildItems());
                        else
                            items.Add(builder);
                        break;
                    case "Custom":
                        items.Add(codon.BuildItem(owner));
                        break;
                    default:
                        object command = codon["class"] == null ? GetKnownCommand(codon["command"]) : codon.BuildItem(owner);
                        var hostCommand = command as AbstractCommand;
                        if (hostCommand != null)
                            hostCommand.Owner = owner;
                        items.Add(new MenuCommand(codon, command, owner));
                        break;
                }
            }
            return items;
        }

        /// <summary>The entries with each builder's placeholder replaced by the items the builder makes now.</summary>
        public static IList ExpandMenuBuilders(ICollection entries)
        {
            var items = new ArrayList();
            foreach (object entry in entries)
            {
                var builder = entry as MenuItemBuilderPlaceholder;
                if (builder != null)
                    items.AddRange(builder.BuildItems());
                else
                    items.Add(entry);
            }
            return items;
        }

        /// <summary>Gives the menu the entries, and each time it opens, their builders' items made anew (so they follow
        /// what changed since, such as the open project) and the state of the others refreshed.</summary>
        public static void SetMenuItems(MenuItem menu, IList entries)
        {
            menu.ItemsSource = ExpandMenuBuilders(entries);
            menu.SubmenuOpened += (s, e) =>
            {
                if (e.OriginalSource != menu)
                    return;
                menu.ItemsSource = ExpandMenuBuilders(entries);
                foreach (var item in menu.Items.OfType<IStatusUpdate>())
                    item.UpdateStatus();
            };
        }

        /// <summary>The item's "label" with its ${...} tags parsed and its access key in WPF's form; its id when it has none.</summary>
        public static string GetLabel(Codon codon)
        {
            return codon["label"] == null ? codon.Id : ConvertLabel(StringParser.Parse(codon["label"]));
        }

        /// <summary>Runs an item as a click on it would: a command, or a control that is clicked (a builder's single
        /// item, a custom control); false when it can't run now.</summary>
        public static bool RunItem(Codon codon, object owner)
        {
            if (codon.GetFailedAction(owner) != ConditionFailedAction.Nothing)
                return false;
            // As CreateMenuItems: an item without a class runs the command known by its "command" name.
            object item = codon["class"] == null ? GetKnownCommand(codon["command"]) : codon.BuildItem(owner);
            if (item == null)
                return false;
            var builder = item as IMenuItemBuilder;
            if (builder != null)
            {
                var built = builder.BuildItems(codon, owner);
                if (built.Count != 1)
                    return false;
                item = built.Cast<object>().Single();
            }
            var hostCommand = item as AbstractCommand;
            if (hostCommand != null)
            {
                hostCommand.Owner = owner;
                hostCommand.Run();
                return true;
            }
            var command = item as ICommand;
            if (command != null)
            {
                if (!command.CanExecute(null))
                    return false;
                command.Execute(null);
                return true;
            }
            return ClickControl(item);
        }

        // Apart from RunItem, so that running a command touches no WPF control type.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static bool ClickControl(object item)
        {
            var control = item as UIElement;
            if (control == null || !control.IsEnabled)
                return false;
            var menuItem = control as MenuItem;
            if (menuItem != null && menuItem.IsCheckable)
                menuItem.IsChecked = !menuItem.IsChecked;
            var toggle = control as System.Windows.Controls.Primitives.ToggleButton;
            if (toggle != null)
                toggle.IsChecked = toggle.IsChecked != true;
            control.RaiseEvent(new RoutedEventArgs(control is MenuItem ? MenuItem.ClickEvent : System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            var source = control as ICommandSource;
            if (source != null && source.Command != null && source.Command.CanExecute(source.CommandParameter))
                source.Command.Execute(source.CommandParameter);
            return true;
        }

        public static ContextMenu CreateContextMenu(object owner, string addInTreePath)
        {
            var menu = new ContextMenu();
            foreach (object item in CreateMenuItems(null, owner, addInTreePath, null, true))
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

    /// <summary>A Builder item of a menu, expanded when the menu opens (MenuService.ExpandMenuBuilders).</summary>
    sealed class MenuItemBuilderPlaceholder
    {
        readonly Codon codon;
        readonly object owner;

        public MenuItemBuilderPlaceholder(Codon codon, object owner)
        {
            this.codon = codon;
            this.owner = owner;
        }

        public ICollection BuildItems()
        {
            return ((IMenuItemBuilder)codon.BuildItem(owner)).BuildItems(codon, owner);
        }
    }

    /// <summary>The menu item of a command codon: clicking it (or executing its Command) runs the command; it is
    /// enabled while the item's conditions hold and the command can run, and a checkable command shows its state.</summary>
    public class MenuCommand : MenuItem, IStatusUpdate
    {
        readonly Codon codon;
        readonly object owner;
        readonly AbstractCheckableMenuCommand checkable;

        public MenuCommand(Codon codon, AbstractCommand command)
            : this(codon, command, null)
        {
        }

        public MenuCommand(Codon codon, object command, object owner)
        {
            this.codon = codon;
            this.owner = owner;
            checkable = command as AbstractCheckableMenuCommand;
            IsCheckable = checkable != null;
            Command = new RunCommand(this, command);
            UpdateText();
            UpdateStatus();
        }

        public void UpdateText()
        {
            Header = MenuService.GetLabel(codon);
        }

        /// <summary>Hidden while a condition excludes the item; the check shows the command's state.</summary>
        public void UpdateStatus()
        {
            Visibility = codon.GetFailedAction(owner) == ConditionFailedAction.Exclude ? Visibility.Collapsed : Visibility.Visible;
            if (checkable != null)
                IsChecked = checkable.IsChecked;
        }

        protected override void OnSubmenuOpened(RoutedEventArgs e)
        {
            base.OnSubmenuOpened(e);
            foreach (var item in Items.OfType<IStatusUpdate>())
                item.UpdateStatus();
        }

        /// <summary>The name the feature is tracked under: the command's class, else the codon's id.</summary>
        public string GetFeatureName()
        {
            return codon["class"] ?? codon.Id;
        }

        sealed class RunCommand : ICommand
        {
            readonly MenuCommand item;
            readonly object command;

            public RunCommand(MenuCommand item, object command)
            {
                this.item = item;
                this.command = command;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                if (item.codon.GetFailedAction(item.owner) != ConditionFailedAction.Nothing)
                    return false;
                var wpfCommand = command as ICommand;
                return wpfCommand == null || wpfCommand.CanExecute(parameter);
            }

            public void Execute(object parameter)
            {
                var wpfCommand = command as ICommand;
                if (wpfCommand != null)
                    wpfCommand.Execute(parameter);
                else
                    ((AbstractCommand)command).Run();
                item.UpdateStatus();
            }
        }
    }

    public static class ToolBarService
    {
        /// <summary>The resource key of the style that tool bar images take.</summary>
        public static readonly ResourceKey ImageStyleKey = new ComponentResourceKey(typeof(ToolBarService), "ImageStyle");
    }
}
