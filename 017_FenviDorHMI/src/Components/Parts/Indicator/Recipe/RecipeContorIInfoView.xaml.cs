/*
 * Code-behind for a recipe control info view that takes part in locating. It maps two location
 * frames to named child elements: the invalid-address frame to InvalidInputView and the statuses
 * frame to StatusView. The matching itself is left to LocatingHelper.LocateOnViewLoaded.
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

namespace FenviDor.Hmi.Components.Parts.Indicator.Recipe
{
    /// <summary>
    /// Interaction logic for RecipeContorIInfoView.xaml
    /// </summary>
    public partial class RecipeContorIInfoView : UserControl, ILocator
    {
        /// <summary>
        /// InitializeComponent creates the XAML-named elements, such as InvalidInputView and
        /// StatusView, that Locate maps.
        /// </summary>
        public RecipeContorIInfoView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built inside a lambda, so the named elements are read only when the
            // helper calls it, not when Locate starts.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                { IndicatorWordLocationTable.InvalidAddress, InvalidInputView },
                { IndicatorWordLocationTable.Statuses, StatusView }
            });
        }
    }
}
