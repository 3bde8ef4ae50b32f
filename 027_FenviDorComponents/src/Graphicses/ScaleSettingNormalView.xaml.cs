/*
 * Code-behind for the scale's general settings view, and a target for the locating service. Locate
 * hands the work to LocatingHelper.LocateOnViewLoaded, passing a callback that maps the location
 * frames for the scale's minimum and maximum variable values to the BitAddressMin and
 * BitAddressMax controls.
 */
using System.Windows.Controls;
using System.Windows.Markup;

using FenviDor.Hmi.Locating;
using System.Threading.Tasks;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FenviDor.Locating;
using System.Collections.Generic;
using System.Threading;
using FenviDor.Asynchronous;
using System;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Core;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Models.Components.Graphicses.Scale;
using System.Windows;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// ScaleSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class ScaleSettingNormalView : UserControl, ILocator
    {
        public ScaleSettingNormalView()
        {
            this.InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built inside a delegate instead of in advance, so the named controls are
            // read only when the helper invokes it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                delegate
                {
                    return new Dictionary<IdentityLocationFrame, FrameworkElement>
                               {
                                   {ScaleNormalLocationTable.MinVariablesValue, BitAddressMin},
                                   {ScaleNormalLocationTable.MaxVariablesValue, BitAddressMax}
                               };
                });
        }
    }
}
