/*
 * A menu command that counts the GCodeEditorInfo graphics in the active design context's graphics
 * provider and calls GraphDrawingService.DrawGCodeEditor only while fewer than four exist.
 */
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.GraphicsDesign;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using FenviDor.Services;
using ICSharpCode.Core.Presentation;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// GCode编辑器
    /// </summary>
    public class GCodeEditorCommands : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            var count = 0;
            // The count is rebuilt from the provider on every run rather than stored.
            foreach (var graphic in ActiveGraphicsViewHelper.GetActiveDesignContext().Services.GetGraphicsProvider().Graphics)
            {
                if (graphic is GCodeEditorInfo)
                {
                    ++count;
                }
            }
            // With three editors, count is 3 and drawing proceeds. With four, a warning is shown
            // and Run returns without drawing.
            if (count >= 4)
            {
                Fs.MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.GCodeEditor.Count.Limit}"));
                return;
            }
            GraphDrawingService.DrawGCodeEditor();
        }
    }
}
