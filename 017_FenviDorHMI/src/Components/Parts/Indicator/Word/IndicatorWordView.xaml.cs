/*
 * Code-behind for a WPF user control that shows an indicator word's address, invalid-input and
 * status views, and lets the locating system find each of those sections.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public partial class IndicatorWordView : UserControl, ILocator
    {
        #region Public Constructors

        public IndicatorWordView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Hands LocatingHelper a function that maps each location frame of the indicator word to
        /// its child view; because it is a function, the named elements are read only when the
        /// helper calls it.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { IndicatorWordLocationTable.Address, AddressView },
                    { IndicatorWordLocationTable.InvalidAddress, InvalidInputView },
                    { IndicatorWordLocationTable.Statuses, StatusView }
                });
        }

        #endregion Public Methods
    }
}
