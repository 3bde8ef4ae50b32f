/*
 * Gathers the selected graphics that support control settings and opens a modal control-settings
 * dialog for them. RunOperation builds the operation from NudgeOperation.GetAllItems and calls
 * Execute4, which does nothing without a context and otherwise does all its work inside
 * RunInGroup. Graphics are read in the order GetSortedGraphics returns them. A recipe display
 * hides several sections through a ControlDisplayModel that is shared with the dialog's view
 * model. An unsupported graphic, an empty result or a view model without a Model each end the
 * command with a message instead of the dialog.
 */
using System.Collections.Generic;
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.RecipePart;
using Torvoto.Services;
using FenviDor.Components.Parts.MediaPlayerPart;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.ControlSetting;
using Caliburn.Micro;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor;
using FenviDor.Services;
using System.Windows;
using Designer.Core;
using App.Placement;

namespace ControlSettingsOperations
{
    class ControlSettingsUndoOperation : DesignOperationBase
    {
        public ControlSettingsUndoOperation(ICollection<DesignItem> selectedItems)
            : base(selectedItems)
        {

        }

        /// <summary>
        /// The title is returned as a ${res:...} resource reference, not as resolved text.
        /// </summary>
        protected override string GetTitleKey()
        {
            return "${res:FenviDor.OperationRecord.Log.Import.ControlSettings}";
        }

        internal static void RunOperation()
        {
            // The constructor receives GetAllItems(), while Execute4 reads its graphics from
            // GetSortedGraphics(), so the list passed here only goes to the base constructor.
            new ControlSettingsUndoOperation(NudgeOperation.GetAllItems()).Execute4();
        }

        public override void Execute4()
        {
            // Without a context the command ends silently, with no message.
            if (Context() == null)
            {
                return;
            }

            RunInGroup(() =>
            {
                var designGraphics = NudgeOperation.GetSortedGraphics();
                List<IGraphic> graphics = new List<IGraphic>();
                // One display model serves the whole selection. Once a recipe display is seen, its
                // collapsed sections apply to the entire dialog, not just to the recipe.
                ControlDisplayModel condModel = new ControlDisplayModel();

                foreach (var graphic in designGraphics)
                {
                    NumericCharInfo ninfo = graphic as NumericCharInfo;

                    if (ninfo != null)
                    {
                        OperationAttrib attrib = ninfo.NormalData.OperationAttrib;

                        // Numeric inputs take part only when writable (NumericInput or CharInput); read-only ones
                        // are skipped without a message and do not abort the command.
                        if (attrib == OperationAttrib.NumericInput || attrib == OperationAttrib.CharInput)
                        {
                            bool useKeyBoard = ninfo.ControlSettingsData.UseKeyboard;

                            // The flag is inverted and then set back to the value read above, so
                            // the stored value ends unchanged while the setter runs twice.
                            ninfo.ControlSettingsData.UseKeyboard = !ninfo.ControlSettingsData.UseKeyboard;
                            ninfo.ControlSettingsData.UseKeyboard = useKeyBoard;

                            graphics.Add(graphic);
                        }

                        // Every NumericCharInfo stops here, writable or not, so it never reaches
                        // the type checks below or the unsupported-graphic message.
                        continue;
                    }

                    if (graphic is SliderInfo)
                    {
                        graphics.Add(graphic);
                        continue;
                    }

                    if (graphic is SlidingInfo)
                    {
                        graphics.Add(graphic);
                        continue;
                    }

                    if (graphic is SingleSelectorInfo)
                    {
                        graphics.Add(graphic);
                        continue;
                    }

                    if (graphic is SwitchChangeInfo)
                    {
                        graphics.Add(graphic);
                        continue;
                    }

                    if (graphic is SwitchInfo)
                    {
                        graphics.Add(graphic);
                        continue;
                    }

                    if (graphic is WindowSelectorInfo)
                    {
                        graphics.Add(graphic);
                        continue;
                    }

                    if (graphic is TableInfo)
                    {
                        graphics.Add(graphic);
                        continue;
                    }

                    if (graphic is MediaPlayerInfo)
                    {
                        graphics.Add(graphic);
                        continue;
                    }

                    if (graphic is RecipeDisplayInfo)
                    {
                        graphics.Add(graphic);

                        // Each section flag holds the string "Collapsed" rather than a Visibility
                        // value. For example, a selection of one switch and one recipe display
                        // opens the dialog with these sections hidden for both.
                        condModel.CondEnable = Visibility.Collapsed.ToString();
                        condModel.Sound = Visibility.Collapsed.ToString();
                        condModel.KeyBoard = Visibility.Collapsed.ToString();
                        condModel.SecurityPress = Visibility.Collapsed.ToString();
                        condModel.Notific = Visibility.Collapsed.ToString();
                        condModel.KeyboardFocus = Visibility.Collapsed.ToString();
                        continue;
                    }

                    // This is reached by any graphic not matched above. The return leaves the
                    // RunInGroup action at once, so graphics already collected are dropped and no
                    // dialog opens, even if the others were valid.
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.Component.Information.With.Control.Settings}"), null);
                    return;
                }

                // This happens when the selection is empty or holds only read-only numeric or
                // character inputs, since those are never collected.
                if (graphics.Count == 0)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.Component.Information.With.Control.Settings}"), null);
                    return;
                }

                ControlSettingViewModel vm = new ControlSettingViewModel(graphics, condModel);

                // A null Model after construction gets a separate no-data message rather than the
                // selection message.
                if (vm.Model == null)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.No.Data.Yet}"), null);
                    return;
                }

                // The window manager is resolved from the IoC container, and the dialog is shown
                // modally while still inside the group.
                Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(vm, null, null);
            });
        }
    }
}
