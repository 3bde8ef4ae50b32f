/*
 * View model for the lamp tab that the line and polyline editors add. It keeps the given
 * LampForUnClosedGraphInfo as Model, takes its display name from a resource string, and creates a
 * new LampForUnClosedGraphView when asked. When the frequency spinner loses focus, it repairs a
 * zero entry.
 */
using System.ComponentModel.Composition;
using System.Windows;
using FenviDor.Components;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Lamp的ViewModel。
    /// </summary>
    public class LampForUnClosedGraphViewModel : ScreenBase<LampForUnClosedGraphInfo>
    {
        #region Constructors

        /// <summary>
        /// Lamp的ViewModel构造函数。
        /// </summary>
       
        public LampForUnClosedGraphViewModel(LampForUnClosedGraphInfo info)
        {
            this.DisplayName = StringParser.Parse("${res:XML.MainMenu.StudioComponent.IndicatorLight}");
            Model = info;
        }
        #endregion

        /// <summary>
        /// 创建新的界面。
        /// </summary>
        protected override object CreateView()
        {
            return new LampForUnClosedGraphView();
        }

        #region LampSettingViewModelOnlyCommand

        /// <summary>
        /// 更改帧率框失去焦点命令
        /// </summary>
        /// <param name="value">值</param>
        public void FrequencyUpDownLostFocus(int value)
        {
            // Zero is the only value corrected. For value 0, Model.Frequency is reset to
            // FrequencyDefaultAndMinimalValue. Any other value, even a negative one, leaves the
            // model untouched here.
            if (value == 0)
            {
                Model.Frequency = Model.FrequencyDefaultAndMinimalValue;
            }
        }
        #endregion
        public string HelpContextKey
        {
            get { return "IndicatorForUnclosedGraph"; }
        }
    }

}
