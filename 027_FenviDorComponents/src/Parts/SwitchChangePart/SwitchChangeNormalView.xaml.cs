/*
 * Code-behind for the normal switch-change settings view. Its Locate hands the locating system a
 * table that maps each address location frame to the address control of the same name, resolved
 * through LocateOnViewLoaded.
 */
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Asynchronous;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// SwitchChangeNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchChangeNormalView : UserControl, ILocator
    {
        public SwitchChangeNormalView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built inside a lambda instead of eagerly, and it uses the controls that
            // InitializeComponent created; the four frames from SwitchChangeNormalLactionTable
            // each point at their matching named address control.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {SwitchChangeNormalLactionTable.ReadBitAddress, this.ReadBitAddress},
                    {SwitchChangeNormalLactionTable.ReadWordAddress, this.ReadWordAddress},
                    {SwitchChangeNormalLactionTable.WriteBitAddress, this.WriteBitAddress},
                    {SwitchChangeNormalLactionTable.WriteWordAddress, this.WriteWordAddress},
                });
        }
    }
}
