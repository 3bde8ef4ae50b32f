/*
 * WPF view for the variable editor that takes part in locating: once the view has loaded, a
 * request for the Variable location frame is mapped to its AddressView element, so locating can
 * continue into the address editor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Common.Variable
{
    /// <summary>
    /// Interaction logic for VariableView.xaml
    /// </summary>
    public partial class VariableView : ILocator
    {
        public VariableView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {VariableLocationTable.Variable, AddressView},
            });
        }
    }
}
