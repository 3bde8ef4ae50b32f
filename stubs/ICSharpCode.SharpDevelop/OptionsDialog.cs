// Stand-in for the IDE host's options dialog (ICSharpCode.SharpDevelop.Gui.TreeViewOptionsDialog) and
// its page descriptors: a tree of the pages, the chosen page beside it, OK saves every page shown.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace ICSharpCode.SharpDevelop
{
    public interface IOptionPanelDescriptor
    {
        string Label { get; }

        IEnumerable<IOptionPanelDescriptor> ChildOptionPanelDescriptors { get; }

        /// <summary>The page, made on first use; null for a node that only groups pages.</summary>
        IOptionPanel OptionPanel { get; }
    }
}

namespace ICSharpCode.SharpDevelop.Gui
{
    public class TreeViewOptionsDialog : Window
    {
        readonly List<IOptionPanel> shown = new List<IOptionPanel>();
        readonly ContentControl page = new ContentControl();

        public TreeViewOptionsDialog(IEnumerable<IOptionPanelDescriptor> optionPanels, bool expandAll)
        {
            Width = 700;
            Height = 500;
            var tree = new TreeView { Width = 200 };
            foreach (var descriptor in optionPanels)
                tree.Items.Add(MakeItem(descriptor, expandAll));
            tree.SelectedItemChanged += (s, e) => ShowPage(((TreeViewItem)e.NewValue).Tag as IOptionPanelDescriptor);

            var ok = new Button { Content = StringParser.Parse("${res:Global.OKButtonText}"), IsDefault = true, MinWidth = 75 };
            ok.Click += (s, e) => Accept();
            var cancel = new Button { Content = StringParser.Parse("${res:Global.CancelButtonText}"), IsCancel = true, MinWidth = 75 };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var dock = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(tree, Dock.Left);
            dock.Children.Add(buttons);
            dock.Children.Add(tree);
            dock.Children.Add(page);
            Content = dock;
        }

        static TreeViewItem MakeItem(IOptionPanelDescriptor descriptor, bool expand)
        {
            var item = new TreeViewItem { Header = StringParser.Parse(descriptor.Label), Tag = descriptor, IsExpanded = expand };
            if (descriptor.ChildOptionPanelDescriptors != null)
                foreach (var child in descriptor.ChildOptionPanelDescriptors)
                    item.Items.Add(MakeItem(child, expand));
            return item;
        }

        void ShowPage(IOptionPanelDescriptor descriptor)
        {
            var panel = descriptor == null ? null : descriptor.OptionPanel;
            if (panel != null && !shown.Contains(panel))
            {
                panel.LoadOptions();
                shown.Add(panel);
            }
            page.Content = panel == null ? null : panel.Control;
        }

        /// <summary>Saves the pages that were shown; a page that refuses keeps the dialog open.</summary>
        void Accept()
        {
            if (shown.All(p => p.SaveOptions()))
                DialogResult = true;
        }
    }
}
