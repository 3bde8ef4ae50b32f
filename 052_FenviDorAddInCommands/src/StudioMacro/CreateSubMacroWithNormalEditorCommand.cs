/*
 * Opens the normal editor to create a sub-macro. It refuses while the _isRunning flag is set and,
 * outside OEM builds, first stores Normal as the last editor type.
 */
using FenviDor.Basic;
using FenviDor.Macro;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.AddIn.Commands.StudioMacro
{
    public class CreateSubMacroWithNormalEditorCommand : AbstractCheckableMenuCommand
    {

        /// <summary>
        /// Ticked while the persisted editor type is Normal; the setter ignores assignments.
        /// </summary>
        public override bool IsChecked
        {
            get { return MacroEditorSettingInfo.Instance.LastEditorType == Hmi.Macro.MacroEditorType.Normal; }
            set
            {

            }
        }

        public override void Run()
        {
            if (MacroSercicesListens._isRunning)
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Project.Macro.CloseAIEditorFirst}"));
                    return;
                 }
            // OEM builds open the editor without changing the saved editor type, so the existing
            // tick marks stay as they were.
            if (ProductInformation.IsOem)
            {
                FenviDor.Macro.MacroService.OpenMacroLibEditMode(true, FenviDor.Hmi.Macro.MacroType.SubMacro);
                return;
            }
            // Saving before raising the change event means handlers read the persisted Normal
            // value.
            MacroEditorSettingInfo.Instance.LastEditorType = Hmi.Macro.MacroEditorType.Normal;
            MacroEditorSettingInfo.Instance.Save();
            MacroEditorSettingInfo.RaiseEditorTypeChanged();
                
            FenviDor.Macro.MacroService.OpenMacroLibEditMode(true, FenviDor.Hmi.Macro.MacroType.SubMacro);
        }
    }
}
