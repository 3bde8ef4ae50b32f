/*
 * Conductor screen for a TimerInfo. Its single child, added at construction, edits the model's
 * TimerList, and its title comes from a localized resource string.
 */
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时功能模块模型
    /// </summary>
    public class TimerViewModel : ComponentConductorBase<TimerInfo>
    {
        public TimerViewModel(TimerInfo timerList)
            : base(timerList)
        {
            Items.Add(new TimerListViewModel(Model.TimerList));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListView.TimerList}");
        }
    }
}
