/*
 * Code-behind for the switch-change word view, whose only logic registers two named elements,
 * ErrorAddress and LableResource, with the locating system so that each can be found by its
 * identity from the location table.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 切换变化拖动字样控件视图
    /// </summary>
    public partial class SwitchChangeWordView : UserControl, ILocator
    {
        public SwitchChangeWordView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Each entry pairs a location table identity with the XAML element of the same name;
            // the two keys must stay distinct, since a duplicate key makes the collection
            // initializer throw when the delegate runs.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                                                                                             {
                                                                                                 {SwitchChangeWordLocationTable.ErrorAddress, ErrorAddress},
                                                                                                 {SwitchChangeWordLocationTable.LableResource, LableResource}
                                                                                             });
        }
    }
}
