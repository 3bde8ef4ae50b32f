/*
 * Code-behind for a user control whose only added behaviour is answering locate requests. Locate
 * hands LocatingHelper.LocateOnViewLoaded a factory that maps the Graph location frame to
 * RuleStackPanel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using System.Threading.Tasks;
using System.Threading;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// GraphPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphPropertyView : UserControl, ILocator
    {
        public GraphPropertyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 这个用来做文本选中的
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The helper receives a factory rather than a finished map. RuleStackPanel is
            // therefore read when the helper invokes it, after InitializeComponent has created the
            // element.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                return new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { GraphPropertyLocationTable.Graph, RuleStackPanel }
                };
            });
        }
    }
}
