/*
 * Code-behind for the data transmission item view, which lets a locating request find five address
 * controls in it. Locate passes LocatingHelper.LocateOnViewLoaded a factory that maps
 * DataTransmissionSetLocationTable entries to the named controls TBA, TWA, SBA, SWA and
 * NumberVariableAddress.
 */
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// DataTransmissionItemView.xaml 的交互逻辑
    /// </summary>
    public partial class DataTransmissionItemView : UserControl, ILocator
    {
        #region ctor

        public DataTransmissionItemView()
        {
            InitializeComponent();
        }

        #endregion

        #region ILocator 成员

        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // The map is built inside the lambda, so the named controls are read only when the
            // helper invokes it, not when Locate is called; the helper's Task is returned as is.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () =>
                {
                    return new Dictionary<IdentityLocationFrame, System.Windows.FrameworkElement>()
                    {
                        { DataTransmissionSetLocationTable.TargetBitAddress, TBA },
                        { DataTransmissionSetLocationTable.TargetWordAddress, TWA },
                        { DataTransmissionSetLocationTable.SourceBitAddress, SBA },
                        { DataTransmissionSetLocationTable.SourceWordAddress, SWA },
                        { DataTransmissionSetLocationTable.NumberVariableAddress, NumberVariableAddress }
                    };
                });
        }

        #endregion
    }
}
