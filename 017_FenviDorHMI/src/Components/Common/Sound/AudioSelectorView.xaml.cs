/*
 * Code-behind for an audio selector view that takes part in view locating: once the view has
 * loaded, its play button is registered as the element for the audio identity frame.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Model;
using Csla.Rules;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Common;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Locating;
using FenviDor.Models;
using System.Threading;
using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.View;
using System.Windows.Controls.Primitives;
using FenviDor.Services;

namespace FenviDor.Hmi.Components.Common.Sound
{
    /// <summary>
    /// Interaction logic for AudioSelectorView.xaml
    /// </summary>
    public partial class AudioSelectorView : UserControl, ILocator
    {
        public AudioSelectorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The helper receives a factory rather than a ready table, so the table is built only when
        /// the helper calls it; the token and error callback pass through unchanged.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {AudioSelectorLocationTable.AudioId, this.PlayBtn}
                });
        }
    }
}
