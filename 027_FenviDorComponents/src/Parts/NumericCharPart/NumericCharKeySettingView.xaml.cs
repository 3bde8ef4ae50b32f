/*
 * Key-setting view that loads its XAML and, as an ILocator, maps two location frames to its named
 * controls so that a locating request can reach them once the view has loaded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// NumericCharKeySettingView.xaml 的交互逻辑
    /// </summary>
    public partial class NumericCharKeySettingView : UserControl, ILocator
    {
        public NumericCharKeySettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both null checks throw ArgumentNullException before any work is done; the token is
        /// passed on without a check.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");
            if (errorCallback == null)
                throw new ArgumentNullException("errorCallback");
            // The dictionary is built inside a lambda, so the KeyBoardType and BoardTypeBitAddress
            // elements are read only when LocateOnViewLoaded invokes it.
            return
                LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                    () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        {NumbericKeyLocationTable.KeyboardType, KeyBoardType},
                        {NumbericKeyLocationTable.BoardTypeBitAddress, BoardTypeBitAddress}
                    });
        }
    }
}
