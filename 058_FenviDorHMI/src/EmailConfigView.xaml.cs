namespace FenviDor.HMI
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using Locating;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Configurations.Email;
    using FenviDor.Locating;
    using UserControl = System.Windows.Controls.UserControl;

    /// <summary>
    /// The email config view.
    /// </summary>
    public partial class EmailConfigView : ILocator
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="UserControl" /> class.
        /// </summary>
        public EmailConfigView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Implementation of ILocator

        /// <summary>
        ///     The locate.
        /// </summary>
        /// <param name="locatingContext">
        /// The locating context.
        /// </param>
        /// <param name="token">
        /// The token.
        /// </param>
        /// <param name="errorCallback">
        /// The error callback.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, System.Action<Error> errorCallback)
        {
            // Runs after the view has loaded; maps each location identity to the control that
            // should receive focus. Only send status and return status can be located directly.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
                      {
                          {
                              EmailConfigLocationTable.SendStatus, SendStatus
                          },
                          {
                              EmailConfigLocationTable.ReturnStatus, ReturnStatus
                          }
                      });
        }

        #endregion
    }
}
