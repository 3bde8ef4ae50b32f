/*
 * Builds context-menu entries for a design surface by hit-testing the design panel at the current
 * mouse position. When a model item other than the root is under the pointer, it adds one entry
 * that opens SettingOperation.ShowSetting for that item, plus a separator.
 */
using System.Collections;
using System.Windows;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using ICSharpCode.WpfDesign.Designer;
using FenviDor.GraphicsDesigner.Exceptions;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Hmi;
using FenviDor.Operations;
using ICSharpCode.WpfDesign;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class ComponentSettingMenuItemBuilder : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            bool insertSeparatorFirst;

            ArrayList designerMenuItems = new ArrayList();

            #region Check prerequisites
            DesignSurface designSurface = owner as DesignSurface;
            // A non-surface owner gets an empty list, not null.
            if (designSurface == null) return designerMenuItems;
            #endregion

            var designPanel = designSurface.DesignContext.Services.DesignPanel;
            var hitTestResult = designPanel.HitTest(Mouse.GetPosition(designPanel),false,true);

            // Clicking the empty root area adds no entry.
            if (hitTestResult.ModelHit != null && hitTestResult.ModelHit != designSurface.DesignContext.RootItem)
            {
                MenuItem settingMenuItem = new MenuItem();

                // The header text is resolved as a resource key through StringParser.
                settingMenuItem.Header = StringParser.Parse("${res:" + "元件属性" + "}");

                settingMenuItem.Click += new RoutedEventHandler((sender,e) => 
                {
                    // The lambda captures hitTestResult, so the click acts on the item hit when
                    // the menu was built, not wherever the mouse is at click time.
                    SettingOperation.ShowSetting(hitTestResult.ModelHit,null);
                });

                designerMenuItems.Add(settingMenuItem);
            }

            if (designerMenuItems.Count > 0)
            {
                // A missing or non-boolean attribute leaves false, so the separator goes last.
                bool.TryParse(codon["insertSeparatorFirst"], out insertSeparatorFirst);

                if (insertSeparatorFirst)
                {
                    designerMenuItems.Insert(0, new Separator());
                }
                else
                {
                    designerMenuItems.Add(new Separator());
                }
            }

            return designerMenuItems;

        }
    }
}
