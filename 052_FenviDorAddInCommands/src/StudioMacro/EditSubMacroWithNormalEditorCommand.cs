/*
 * Opens the sub-macro library in the normal editor. It refuses while the _isRunning flag is set,
 * and otherwise records Normal as the last editor type before opening.
 */
using FenviDor.Basic;
using FenviDor.Macro;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.AddIn.Commands.StudioMacro
{
    public class EditSubMacroWithNormalEditorCommand : AbstractCheckableMenuCommand
    {

        /// <summary>
        /// Checked while the persisted type is Normal; writes to the setter are discarded.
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
            // Persisting before raising the change event lets handlers read the saved Normal value
            // before the library opens.
            MacroEditorSettingInfo.Instance.LastEditorType = Hmi.Macro.MacroEditorType.Normal;
            MacroEditorSettingInfo.Instance.Save();
            MacroEditorSettingInfo.RaiseEditorTypeChanged();
                
            FenviDor.Macro.MacroService.OpenMacroLib(FenviDor.Hmi.Macro.MacroType.SubMacro);
        }
    }
}
