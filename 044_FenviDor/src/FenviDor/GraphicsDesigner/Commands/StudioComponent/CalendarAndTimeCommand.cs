/*
 * Menu command that draws a calendar-and-time element by calling GraphDrawingService directly
 * instead of going through AppService.Invoke.
 */
using System.Windows.Forms;


namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 时间
    /// </summary>
    public class CalendarAndTimeCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            GraphDrawingService.DrawCalendarAndTime();
        }
    }
}
