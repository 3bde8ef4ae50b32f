/*
 * Lets the locating framework find the graph property view's rule panel. The Graph location frame
 * maps to RuleStackPanel, and the work runs once the view has loaded, through LocatingHelper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SwitchPart
{
    public partial class GraphPropertyViewNew:ILocator
    {
        public GraphPropertyViewNew()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // The dictionary is built by a factory, so its element is read only when the helper
            // calls it.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext, 
                token, 
                errorCallback, 
                this, 
                () => new Dictionary<IdentityLocationFrame,FrameworkElement>{{GraphPropertyLocationTable.Graph,RuleStackPanel}});
        }
    }
}
