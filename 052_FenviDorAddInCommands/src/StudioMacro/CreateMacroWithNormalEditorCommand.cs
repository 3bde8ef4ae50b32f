/*
 * Menu item that switches the stored macro editor preference to the standard editor and then opens
 * the common macro library; its check mark follows that stored preference.
 */
using FenviDor.Basic;
using FenviDor.Macro;
using FenviDor.Hmi;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.AddIn.Commands.StudioMacro
{
    /// <summary>
    /// 切换到非 AI 编辑器（标准编辑器）
    /// </summary>
    public class CreateMacroWithNormalEditorCommand : AbstractCheckableMenuCommand
    {
        public override bool IsChecked
        {
            get
            {
                return MacroEditorSettingInfo.Instance.LastEditorType == Hmi.Macro.MacroEditorType.Normal;
            }
            // Assignments are ignored, so the check mark always reflects LastEditorType as read by
            // the getter.
            set
            {
            }
        }

        public override void Run()
        {
            // AI 编辑器运行时禁止切换到非 AI 编辑器
            if (MacroSercicesListens._isRunning)
            {
                MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Project.Macro.CloseAIEditorFirst}"));
                return;
            }

            // The preference is saved and the change event raised before the editor opens, so the
            // editor is opened with Normal already recorded.
            MacroEditorSettingInfo.Instance.LastEditorType = Hmi.Macro.MacroEditorType.Normal;
            MacroEditorSettingInfo.Instance.Save();
            MacroEditorSettingInfo.RaiseEditorTypeChanged();
            MacroService.OpenMacroLibEditMode(true, Hmi.Macro.MacroType.CommonMacro);
        }
    }
}
