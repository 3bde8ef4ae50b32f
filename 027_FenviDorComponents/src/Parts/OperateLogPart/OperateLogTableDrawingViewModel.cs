/*
 * A screen view model titled 表格绘制 whose view, produced by the CreateView override, is a new empty
 * ContentControl.
 */
using FenviDor.View;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 表格绘制视图模型
    /// </summary>
    public class OperateLogTableDrawingViewModel : ScreenBase<object>
    {
        public OperateLogTableDrawingViewModel()
        {
            DisplayName = "表格绘制";
        }

        protected override object CreateView()
        {
            return new ContentControl();
        }
    }
}
