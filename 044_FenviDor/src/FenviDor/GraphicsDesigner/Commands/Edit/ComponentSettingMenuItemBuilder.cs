/*
 * Builds context-menu entries for a design surface. It hit-tests whatever lies under the mouse and
 * offers one item that opens that element's settings. A separator goes before or after that item,
 * depending on the codon. If the owner is not a DesignSurface, or the hit is empty or the root
 * item, the list comes back empty.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Xaml;
using FenviDor.GraphicsDesigner.Operations;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class ComponentSettingMenuItemBuilder : IMenuItemBuilder
    {
        #region IMenuItemBuilder 成员

        public ICollection BuildItems(Codon codon, object owner)
        {
            ArrayList list = new ArrayList();
            DesignSurface designSurface = owner as DesignSurface;
            DesignPanelHitTestResult hitTestResult;
            bool inserSeparator;
            if (designSurface != null)
            {
                // The mouse position is read relative to the design panel, so the hit test uses
                // the panel's coordinates. The click handler captures this result.
                hitTestResult = designSurface.DesignContext.Services.DesignPanel.HitTest(Mouse.GetPosition(designSurface.DesignContext.Services.DesignPanel), false, true);
                // A click on the root yields no entries, not even a separator.
                if (designSurface.DesignContext.RootItem == hitTestResult.ModelHit)
                {
                    return list;
                }
                if (hitTestResult.ModelHit != null)
                {
                    MenuItem elementSetItem = new MenuItem();
                    elementSetItem.Header = StringParser.Parse("${res:元件属性}");
                    elementSetItem.Click += (sender, e) =>
                    {
                        SettingOperation.ShowSetting(hitTestResult.ModelHit, null);
                    };
                    list.Add(elementSetItem);
                    if (list.Count > 0)
                    {
                        // If the attribute is missing or cannot be parsed, the flag stays false
                        // and the separator goes after the item.
                        bool.TryParse(codon["insertSeparatorFirst"], out inserSeparator);
                        if (inserSeparator)
                        {
                            list.Insert(0, new Separator());
                        }
                        else
                        {
                            list.Add(new Separator());
                        }
                    }
                }
            }
            return list;
        }

        #endregion
    }
}
