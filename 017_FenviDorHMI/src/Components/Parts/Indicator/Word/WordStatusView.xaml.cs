/*
 * Code-behind for the word status view. Besides building the XAML, it supports locating. It maps
 * the word condition location frame to the element named ActiveItem once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    /// <summary>
    /// Interaction logic for WordStatusView.xaml
    /// </summary>
    public partial class WordStatusView : UserControl, ILocator
    {
        public WordStatusView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The map is built inside a lambda, so ActiveItem is read when LocatingHelper invokes it,
        /// not when Locate is called.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {IndicatorWordLocationTable.WordCondition, ActiveItem},
                });
        }
    }
}
