/*
 * The title-setting view takes part in locating. It maps the TextLib location frame to its TextLib
 * element, and the work is left to LocatingHelper once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using Microsoft.Win32;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.TitleSetting;
namespace FenviDor.HMI.Controls
{
    public partial class TitleSettingView : UserControl, ILocator
    {
        public TitleSettingView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is passed as a factory, so TextLib is read when the helper invokes it, not
            // when Locate is called.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext, token, errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
                          {
                         {TitleSettingLocationTable.TextLib,TextLib}
                          }
                );
        }
    }
}
