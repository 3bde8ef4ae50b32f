/*
 * Provides a dialog that edits a GraphicsVisibilityConditionInfo. The view model passes the info
 * to its DialogScreenBase base, sets a localized title and supplies a new
 * GraphicsConditionSettingView as its view. The view, once loaded, reports its
 * GraphicsConditionSetting element to the locating system under a single location-table key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.HMI.Controls.Converters;
using Torvoto.Controls;
using FenviDor.Hmi;
using Csla.Xaml;
using FenviDor.Models;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.View;
using System.Threading;
using FenviDor.Asynchronous;
using ICSharpCode.Core;
namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// GraphicsConditionSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphicsConditionSettingView : UserControl, ILocator
    {
        public GraphicsConditionSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the work to LocatingHelper.LocateOnViewLoaded, passing a factory that builds a new
        /// one-entry map from the location-table key to the named GraphicsConditionSetting element
        /// each time it runs.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                var locationFrames = new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.GraphicsConditionLocationTable.GraphicsConditionSetting, this.GraphicsConditionSetting}
                };
                return locationFrames;
            });
        }
    }

    public class GraphicsConditionSettingViewModel : DialogScreenBase<GraphicsVisibilityConditionInfo>
    {

        public GraphicsConditionSettingViewModel(GraphicsVisibilityConditionInfo info)
            : base(info)
        {
            // The title comes from StringParser, which resolves the resource key inside the
            // ${res:...} tag to a localized string.
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.ConditionSetting}");
        }

        protected override object CreateView()
        {
            // Each call returns a new view instance, so no view state is shared between dialogs.
            return new GraphicsConditionSettingView();
        }
    }
}
