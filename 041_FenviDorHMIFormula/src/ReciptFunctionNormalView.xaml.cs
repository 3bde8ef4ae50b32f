namespace FenviDor.HMI.Formula
{
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Locating;
    using FenviDor.Locating;

    /// <summary>
    /// Interaction logic for ReciptFunctionNormalView.xaml
    /// </summary>
    public partial class ReciptFunctionNormalView : UserControl
    {
        #region constructor

        public ReciptFunctionNormalView()
        {
            InitializeComponent();
        }

        #endregion

        #region event handler

        /// <summary>
        /// Puts keyboard focus in the name box as soon as the view loads.
        /// </summary>
        private void txtHMIName_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.txtHMIName.Focus();
        }

        #endregion

        #region locating

        /// <summary>
        /// Locating on this view waits until the view has loaded and uses an empty frame map, so no
        /// element inside this view is a target; only the view itself is reached.
        /// </summary>
        public System.Threading.Tasks.Task Locate(
            LocatingContext locatingContext,
            CancellationToken token,
            System.Action<Error> errorCallback)
        {
            return
                LocatingHelper.LocateOnViewLoaded(
                    locatingContext,
                    token,
                    errorCallback,
                    this,
                    () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>());
        }

        #endregion
    }
}
