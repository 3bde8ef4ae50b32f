/*
 * Shows the control-settings dialog for the selected design items inside an undoable operation.
 * RunImport builds the operation from the current design-item selection and executes it, and
 * ExecuteOperation hands the work to ExecuteWithUndo as a single action. That action keeps only
 * supported graphics and fills one shared ControlDisplayModel, collapsing several of its fields
 * when a recipe display is selected. If an unsupported graphic is found, or nothing remains, it
 * shows a message and stops; otherwise it shows a ControlSettingViewModel as a modal dialog.
 */
#pragma warning disable 1591

namespace FenviDor.ControlSettingOperations
{
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using System;
    using System.Collections.Generic;
    using FenviDor.Components.Graphicses;
    using FenviDor.Components.Parts.MediaPlayerPart;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.Components.Parts.RecipePart;
    using FenviDor.Components.Parts.SingleSelectorPart;
    using FenviDor.Components.Parts.SlidingPart;
    using FenviDor.Components.Parts.SwitchChangePart;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Components.Parts.WindowSelectorPart;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.ControlSetting;
    using FenviDor.Services;
    using ICSharpCode.WpfDesign;
    using System.Windows;

    class ControlSettingsImportOperation : DesignItemOperation
    {

        public ControlSettingsImportOperation(ICollection<DesignItem> selections)
            : base(selections)
        {
        }

        protected override string DisplayName
        {
            get
            {
                // Returned as a resource reference rather than literal text.
                return
                    "${res:FenviDor.OperationRecord.Log.Import.ControlSettings}"; 
            }
        }

        internal static void RunImport()
        {
            // The operation is built from the selected design items, while ExecuteOperation later
            // reads the selected graphics from the same ClipboardCommandBase.
            ControlSettingsImportOperation operationRecordLog = new ControlSettingsImportOperation(
                AlignmentContext.ClipboardCommandBase.GetSelectedDesignItems());
            operationRecordLog.ExecuteOperation();
        }

        public override void ExecuteOperation()
        {
            // With no selection the method returns before ExecuteWithUndo, so nothing is run or
            // recorded.
            if (this.GetSelectedItems() == null)
            {
                return;
            }
            
            var action = new Action(() =>
            {
                List<IGraphic> graphics = new List<IGraphic>();

                ControlDisplayModel model = new ControlDisplayModel();

                foreach (IGraphic comp in AlignmentContext.ClipboardCommandBase.GetSelectedGraphics())
                {
                    NumericCharInfo numchar = comp as NumericCharInfo;
                    if (numchar != null)
                    {
                        // A numeric char is kept only for write or read value; any other numeric
                        // char is skipped by the continue below and does not trigger the message.
                        if (numchar.NormalData.OperationAttrib == OperationAttrib.WriteValue || numchar.NormalData.OperationAttrib == OperationAttrib.ReadValue)
                        {
                            // The keyboard flag is inverted and then set back, so it ends with its
                            // starting value.
                            bool isUsed = numchar.ControlSettingsData.UseKeyboard;
                            numchar.ControlSettingsData.UseKeyboard = !numchar.ControlSettingsData.UseKeyboard;
                            numchar.ControlSettingsData.UseKeyboard = isUsed;
                            graphics.Add(comp);
                        }
                        continue;
                    }

                    if (comp is SliderInfo || comp is SlidingInfo || comp is SingleSelectorInfo || comp is SwitchChangeInfo
                      || comp is SwitchInfo || comp is WindowSelectorInfo || comp is TableInfo || comp is MediaPlayerInfo)
                    {
                        graphics.Add(comp);
                    }
                    else if (comp is RecipeDisplayInfo)
                    {
                        graphics.Add(comp);
                        // The model is shared across the loop, so one recipe display collapses
                        // these six fields for the whole dialog.
                        model.CondEnable = Visibility.Collapsed.ToString();
                        model.Sound = Visibility.Collapsed.ToString();
                        model.KeyBoard = Visibility.Collapsed.ToString();
                        model.SecurityPress = Visibility.Collapsed.ToString();
                        model.Notific = Visibility.Collapsed.ToString();
                        model.KeyboardFocus = Visibility.Collapsed.ToString();
                    }
                    else
                    {
                        // A single unsupported graphic aborts the whole action. For example, a
                        // switch selected together with a plain shape shows this message and opens
                        // no dialog.
                        Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.Component.Information.With.Control.Settings}"), null);
                        return;
                    }
                }

                // Reached, for example, when every selected graphic is a numeric char whose
                // attribute is neither write nor read value.
                if (graphics.Count == 0)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.Component.Information.With.Control.Settings}"), null);
                    return;
                }

                var screenModel = new ControlSettingViewModel(graphics, model);
                // A null Model means the view model found no data to edit, so a different message
                // is shown.
                if (screenModel.Model == null)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.No.Data.Yet}"), null);
                    return;
                }

                Torvoto.Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(screenModel);
            });
            this.ExecuteWithUndo(action);
        }
    }
}
