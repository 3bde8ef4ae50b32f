/*
 * Code-behind for the lamp settings panel that the line and polyline editors use. It loads its
 * layout and answers locating requests. Locate hands the work to
 * LocatingHelper.LocateOnViewLoaded, passing this view and a factory that maps the one frame,
 * LampLocationTable.ControlAddress, to the element named address.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Controls;
using FenviDor.Asynchronous;
using FenviDor.Components;
using FenviDor.Hmi.Locating;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Locating;
using Microsoft.Windows.Controls;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// LampForUnClosedGraphView.xaml 的交互逻辑
    /// </summary>
    public partial class LampForUnClosedGraphView : ILocator
    {
        /// <summary>
        ///     构造方法。
        /// </summary>
        public LampForUnClosedGraphView()
        {
            InitializeComponent();
        }

        #region ILocator 成员

        /// <summary>
        /// 定位对应用户界面控件。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="token">取消操作。</param>
        /// <param name="errorCallback">错误回调。</param>
        /// <returns>任务。</returns>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The lambda defers building the map. The dictionary is created each time the helper
            // invokes it, not when Locate is called. It holds exactly one entry, so any other lamp
            // frame has nothing to match here.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                return new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { LampLocationTable.ControlAddress, address }
                };
            });
        }
        #endregion
    }
}
