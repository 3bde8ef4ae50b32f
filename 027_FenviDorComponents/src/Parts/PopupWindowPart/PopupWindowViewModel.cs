/*
 * Editor for the popup-window component, hosting two tabs: the common settings and the conditional
 * display settings. LocateItem picks a tab by its index, so it depends on the order in which the
 * constructor adds them.
 */
using Torvoto;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Locating;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.PopupWindowPart
{
    /// <summary>
    /// 窗口切换视图模型
    /// </summary>
    [ImmutableKey("PopupWindowComponentView")]
    public class PopupWindowViewModel : ComponentConductorBase<PopupWindowInfo>
    {
        public PopupWindowViewModel(PopupWindowInfo item)
            : base(item)  // 必须初始化基类的控件实例,否则视图中的绑定会出错
        {
            // 1.公共配置
            Items.Add(new PopupWindowCommonViewModel(Model.CommonInfo));
            //2.显示参数设置
            Items.Add(new DisplaySettingsWithConditionViewModel(this.Model.DisplaySettings, false));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.TITLE_NAME}");
        }

        /// <summary>
        /// Items[0] is the common tab and Items[1] is the display tab, in the order the constructor
        /// adds them. Any other frame is passed to the base class.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // 公共配置
            if (locationFrame == PopupWindowLocationTable.CommonInfo)
            {
                return Items[0];
            }
            //显示设置
            else if (locationFrame == PopupWindowLocationTable.DisplaySettings)
            {
                return Items[1];
            }
            else
            {
                return base.LocateItem(locationFrame);
            }
        }
    }
}
