/*
 * Conducts the operate-log dialog, holding four tabs in a fixed order: normal settings, table
 * drawing, query and display settings. OK first lets the normal tab apply font fit, then runs the
 * base OK. LocateItem maps navigation frames to tabs by position in Items.
 */
using Torvoto;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Components.Parts.OperateLogPart
{
    // 操作日志主页面
    [ImmutableKey("OperateLogView")]
    public class OperateLogViewModel : ComponentConductorBase<OperateLogInfo>
    {
        private readonly TableDrawingViewModel tableDrawingViewModel;
        public OperateLogViewModel(OperateLogInfo item)
            : base(item)
        {
            Items.Add(new OperateLogNormalViewModel(Model.OperateLogNormalInfo));
            tableDrawingViewModel = new TableDrawingViewModel(Model.TableDrawingInfo, false, false);
            Items.Add(tableDrawingViewModel);
            Items.Add(new OperateLogQueryViewModel(Model.OperateLogQuery));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));

            // The table-drawing tab is made visible after it is added.
            tableDrawingViewModel.IsVisible = true;
        }
       
        protected override string GetTitleName()
        {
            return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.TITLE_NAME}");
        }

        public override void OK()
        {
            // Font fit is applied to each normal tab before base.OK runs.
            foreach (var viewModel in Items) 
            {
                if (viewModel is OperateLogNormalViewModel)
                {
                    (viewModel as OperateLogNormalViewModel).ApplyResualt();
                }
            }
            base.OK();
        }


        /// <summary>
        /// The indices rely on the constructor's order; the table drawing tab at index 1 has no
        /// frame here and falls through to the base lookup.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == OperateLogLocationTable.OperateLogNormalModel)
            {
                return Items[0];
            }
            else if (locationFrame == OperateLogLocationTable.OperateLogQuery)
            {
                return Items[2];
            }
            else if (locationFrame == OperateLogLocationTable.DisplaySettings)
            {
                return Items[3];
            }
            else
                return base.LocateItem(locationFrame);
            
        }
    }
}
