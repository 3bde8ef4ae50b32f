/*
 * Supplies one checkable menu item whose check mark is two-way bound to IsUse on the shared
 * MacroPasswordInfo.Instance. That is the same flag that enables the update item in
 * MacroUpdatePasswordCommand. Clicking the item also asks MacroService to set the CommonMacro
 * password.
 */
namespace FenviDor.AddIn.Commands.StudioMacro
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Collections;
    using ICSharpCode.Core;
    using ICSharpCode.Core.Presentation;

    using FenviDor.AddIn.Conditions;
    using FenviDor.Macro;

    public class MacroUsePasswordCommand : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            var builds = new ArrayList();

            var useMacroPasswordMenuItem =
                new MenuItem
                {
                    IsCheckable = true,
                    Header = StringParser.Parse("${res:Macro.UsePassword}")
                };
            // TwoWay lets WPF's own toggle of IsChecked on click write straight into IsUse. As a
            // result, the Click handler below runs after the flag has already flipped.
            useMacroPasswordMenuItem.SetBinding(MenuItem.IsCheckedProperty, new Binding(MacroPasswordInfo.IsUseProperty.Name)
                                                                            {
                                                                                Source = MacroPasswordInfo.Instance,
                                                                                Mode = BindingMode.TwoWay
                                                                            });
            // This is read once when the items are built, not bound, so it reflects the designer
            // condition only at that moment.
            useMacroPasswordMenuItem.IsEnabled = IsWindowOrGrpahDesignerActiveConditionEvaluator.IsWindowOrGrpahDesignerActive;
            useMacroPasswordMenuItem.Click +=
                (sender, e) =>
                {
                    MacroService.SetMarcoPassword(FenviDor.Hmi.Macro.MacroType.CommonMacro);
                };

            builds.Add(useMacroPasswordMenuItem);

            return builds;
        }
    }

}
