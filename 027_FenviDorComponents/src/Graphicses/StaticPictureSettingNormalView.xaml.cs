/*
 * Code-behind for the static picture's general-properties view. It lets the locating system find
 * the picture box on this page: Locate passes a factory that maps the page's location frame to the
 * StaticPictureBox control, and LocatingHelper.LocateOnViewLoaded does the rest.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using FenviDor.Models;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Locating;
using FenviDor.Asynchronous;

namespace FenviDor.Components.Graphicses
{
    public partial class StaticPictureSettingNormalView : UserControl, ILocator
    {
        public StaticPictureSettingNormalView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map from location frame to control is passed as a factory rather than built
            // here, and it has a single entry for the picture box.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                                                                                                    {
                                                                                                        { StaticPictureLocationTable.StaticPictureNormalLocationTable.StaticPictureBox, StaticPictureBox }
                                                                                                    });
        }


    }
}
