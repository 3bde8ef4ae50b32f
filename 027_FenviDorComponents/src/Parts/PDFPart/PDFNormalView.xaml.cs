using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using FenviDor.Locating;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Components.Parts.PDFPart
{
    /// <summary> 常规的显示视图 </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    /// <seealso cref="ILocator" />
    public partial class PDFNormalView : UserControl, ILocator
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PDFNormalView()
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
            // Each key must match a SmartAddressSelector named in PDFNormalView.xaml. The map is
            // built only once the view has loaded.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {PDFLocationTable.CurrentPageAddress, CurrentPageAddress},
                    {PDFLocationTable.TotalPageAddress, TotalPageAddress},
                    {PDFLocationTable.AdapterControlAddress, AdapterControlAddress},
                    {PDFLocationTable.ZoomControlAddress, ZoomControlAddress},
                });
        }

        #endregion
    }
}
