/*
 * Code-behind for the recipe Normal tab view. It focuses the name box on load and implements
 * ILocator, so a locating request can be mapped to the control for each address field.
 */
namespace FenviDor.HMI.Formula
{
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Formula;
    using FenviDor.Locating;

    /// <summary>
    /// Interaction logic for ReciptFunctionNormalView.xaml
    /// </summary>
    public partial class ReciptFunctionNormalView : UserControl, ILocator
    {
        #region constructor

        public ReciptFunctionNormalView()
        {
            InitializeComponent();
        }

        #endregion

        #region event handler

        /// <summary>
        /// Moves keyboard focus to the name box as soon as it loads, so the user can start typing
        /// the name at once.
        /// </summary>
        private void txtHMIName_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.txtHMIName.Focus();
        }

        #endregion

        #region locating

        /// <summary>
        /// Maps each field frame of the recipe's Normal tab to the control that shows it once the
        /// view has loaded.
        /// </summary>
        public System.Threading.Tasks.Task Locate(
            LocatingContext locatingContext,
            CancellationToken token,
            System.Action<Error> errorCallback)
        {
            // The map is passed as a factory lambda, so the named controls are read when the
            // helper calls it, not when Locate is called. Both the Initialization frame and the
            // OperationAddress frame point to the OperationAddress control, so locating either of
            // them highlights the same element.
            return
                LocatingHelper.LocateOnViewLoaded(
                    locatingContext,
                    token,
                    errorCallback,
                    this,
                    () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        { FormulaNormalLocationTable.ExternalAddress, this.ExternalAddress },
                        { FormulaNormalLocationTable.AllAddress, this.AllFormulaAddress },
                        { FormulaNormalLocationTable.CurrentAddress, this.CurrentFormulaAddress },
                        { FormulaNormalLocationTable.OperationAddress, this.OperationAddress },
                        { FormulaNormalLocationTable.StatusRegisterAddress, this.UseStatusRegisterAddress },
                        { FormulaNormalLocationTable.Initialization, this.OperationAddress }
                    });
        }

        #endregion
    }
}
