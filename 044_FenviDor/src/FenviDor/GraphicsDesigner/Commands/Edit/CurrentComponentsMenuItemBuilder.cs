/*
 * Builds the design surface's context-menu entries for the design items under the mouse pointer.
 * BuildItems hit-tests from the root item and adds one entry for each root-item child. Each
 * entry's submenu comes from GetCommands, which offers a move command and then either a
 * property-settings command or, for a group, nested entries for its hit children. CreateItem and
 * GetCommands call each other to build that nesting.
 */
using DesignItemDragDrop;
using DesignLayout;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    /// <summary>
    /// 当前组件菜单项构造
    /// </summary>
    public class CurrentComponentsMenuItemBuilder :
        IMenuItemBuilder
    {
        #region - IMenuItemBuilder接口 -

        /// <summary>
        /// 构造菜单项
        /// </summary>
        public ICollection BuildItems(Codon codon, object owner)
        {
            ArrayList collection = new ArrayList();

            var designSurface = owner as DesignSurface;
            // An owner that is not a DesignSurface yields an empty collection.
            if (designSurface != null)
            {
                // The mouse position is measured relative to the root item's view, which is the
                // same root item passed to the hit test.
                var mousePosition = Mouse.GetPosition(designSurface.DesignContext.RootItem.View);
                var designItems = LayoutExtensions.HitTestItems(designSurface.DesignContext.RootItem, mousePosition);
                // The result is materialised once because it is enumerated here and again in
                // GetCommands for every group.
                var items = designItems as IList<DesignItem> ?? designItems.ToList();
                var temps = items;

                foreach (var item in temps)
                {
                    if (item.IsRootItemChild())
                    {
                        // Inserting at index 0 reverses the hit-test order, so the item that came
                        // last ends up first in the menu.
                        collection.Insert(0, CreateItem(item, items));
                    }
                }

                // After that reversal, the first entry gets the bottom-layer suffix from the
                // resources.
                if (collection.Count > 0)
                {
                    var menuItem = collection[0] as MenuItem;
                    menuItem.Header = menuItem?.Header + StringParser.Parse("${res:（最底层）}");
                }
            }
            return collection;
        }

        #endregion - IMenuItemBuilder接口 -

        #region - 私有方法 -

        /// <summary>
        /// 创建菜单项
        /// </summary>
        private static MenuItem CreateItem(object designItem, IEnumerable<DesignItem> designItems)
        {
            var item = (DesignItem)designItem;
            string name = item.GetDisplayName();
            // A name whose SubStringLength exceeds 40 is shortened with SubString(40), and the
            // full name is kept as the tooltip below.
            int len = name.SubStringLength();
            string text = (len > 40) ? name.SubString(40) : name;
            // WPF treats a single underscore in a menu header as an access-key marker, so each
            // underscore is doubled to show it literally.
            text = text.Replace("_", "__");
            var menuItem = new MenuItem { Header = text, ItemsSource = GetCommands(designItem, designItems) };
            if (len > 40)
            {
                menuItem.ToolTip = name;
            }
            return menuItem;
        }

        /// <summary>
        /// 获取命令
        /// </summary>
        private static IEnumerable<MenuItem> GetCommands(object desinItem, IEnumerable<DesignItem> designItems)
        {
            var parentItem = (DesignItem)desinItem;
            var items = new List<MenuItem>();
            // Only root-item children get a move entry; children reached through a group do not.
            if (parentItem.IsRootItemChild())
            {
                items.Add(CreateMoveItem(parentItem));
            }

            if (parentItem.IsGroupItem())
            {
                // Children are taken from the hit-test result only, so a group's submenu lists
                // just the children that were under the pointer. Each child recurses through
                // CreateItem.
                items.AddRange(designItems.Where(item => item.Parent == parentItem).Select(item => CreateItem(item, designItems)));
            }
            else
            {
                items.Add(CreatePropertyItem(parentItem));
            }
            return items;
        }

        /// <summary>
        /// 创建设置属性项
        /// </summary>
        private static MenuItem CreatePropertyItem(object designItem)
        {
            var item = (DesignItem)designItem;
            var settingItem = new MenuItem();
            settingItem.Header = StringParser.Parse("${res:设置属性}");
            settingItem.IsEnabled = !(item.IsGroupItem());

            settingItem.Click += (sender, e) =>
            {
                GraphicsDesigner.Operations.SettingOperation.ShowSetting(item, null);
            };
            return settingItem;
        }

        /// <summary>
        /// 创建移动项
        /// </summary>
        private static MenuItem CreateMoveItem(object designItem)
        {
            var item = (DesignItem)designItem;
            var moveItem = new MenuItem();
            moveItem.Header = StringParser.Parse("${res:移动}");
            // A locked item shows the move entry, but disabled.
            moveItem.IsEnabled = !(item.IsLocked());

            moveItem.Click += (sender, e) =>
            {
                // The drag-move starts when the entry is clicked, not when the menu is built.
                new DesignItemDragMove(item).StartDragMove();
            };
            return moveItem;
        }

        #endregion - 私有方法 -
    }
}
