using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Locating;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Components.Parts.QRCodePart
{
    /// <summary> 常规的显示视图 </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    /// <seealso cref="ILocator" />
    public partial class QRCodeNormalView : UserControl, ILocator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QRCodeNormalView"/> class.
        /// </summary>
        public QRCodeNormalView()
        {
            InitializeComponent();
        }

        #region Implementation of ILocator.

        /// <summary>
        /// Locates item in view according to 'locating context' and return the locating result.
        /// </summary>
        /// <param name="locatingContext">locating context.</param>
        /// <param name="token">The cancellation token.</param>
        /// <param name="errorCallback">The error callback.</param>
        /// <returns>
        /// The locating task.
        /// </returns>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Each location frame maps to the named control declared in the XAML, so renaming
            // TriggerAddress or WriteAddress there breaks this table at compile time. The map is
            // built in a lambda so the controls are read only once the view has loaded, not when
            // Locate is called.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {QRCodeLocationTable.TriggerAddress, TriggerAddress},
                    {QRCodeLocationTable.Address, WriteAddress},
                });
        }

        #endregion
    }
}
