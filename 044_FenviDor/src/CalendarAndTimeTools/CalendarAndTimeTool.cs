/*
 * Supplies the designer tool that creates calendar-and-time components. One shared instance is
 * used, created lazily; it builds a child model with a freshly generated id and gives the base
 * tool fixed window settings.
 */
using FenviDor.Components.Parts.HelpToolsPart;
using Torvoto.Obdetor.Commons;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace CalendarAndTimeTools
{
    internal class CalendarAndTimeTool : FenviDor.GraphicsDesigner.Tools.SettingFirstCreateComponentTool<CalendarAndTime>
    {
        private static object instance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CalendarAndTimeTool Instance()
        {
            // The null-coalescing assignment creates the tool only on the first call; later calls
            // return that same object, cast back from the untyped field.
            return (CalendarAndTimeTool)(instance ?? (instance = new CalendarAndTimeTool()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IGraphic CreateModel() {
            return CalendarAndTimeInfo.CreateAsChild(GenerateComponentId(typeof (CalendarAndTimeInfo)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IDictionary<string, object> GetWindowSettings()
        {
            // Turns an anonymous object into name/value pairs; Manual keeps the 630 by 800 size
            // rather than fitting the window to its content.
            return TypeUtilities.AnonymousTypeToDictionary(new {
                Width = 630.0,
                Height = 800.0,
                SizeToContent = SizeToContent.Manual
            });
        }
    }
}
