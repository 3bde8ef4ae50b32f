/*
 * Builds the single checkable menu item for project encryption. Its check state is two-way bound
 * to IsUse on the shared PasswordInfo instance, so the check mark follows that flag and a click
 * writes it back. Each click then asks the project service to encrypt the project.
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Data;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using FenviDor.AddIn.Conditions;
using FenviDor.Project;
using FenviDor.Services.Fs;

namespace FenviDor.AddIn.Commands.File
{
    public class EncryptProjectCommand : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            ArrayList list = new ArrayList();
            var autoAlignItem = new MenuItem
            {
                IsCheckable = true,
                Header = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.MainMenu.EditMenu.EncryptProject}")
            };
            autoAlignItem.SetBinding(MenuItem.IsCheckedProperty,
                new Binding(PasswordInfo.IsUseProperty.Name)
                {
                    Source = PasswordInfo.Instance,
                    Mode = BindingMode.TwoWay
                });
            // The enabled state is read once when the item is built and is not bound, so it
            // reflects whether a designer was active at that moment.
            autoAlignItem.IsEnabled = IsWindowOrGrpahDesignerActiveConditionEvaluator.IsWindowOrGrpahDesignerActive;
            autoAlignItem.Click += (sender, e) =>
            {
                FsProjectService.EncryptProject();
            };
            list.Add(autoAlignItem);
            return list;
        }
    }
}
