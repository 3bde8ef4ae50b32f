/*
 * Maps this view's five user-level and login/logout text elements to their location frames, so
 * locating can find them. Locate hands the map to LocatingHelper together with the token and the
 * error callback, and returns the task from LocateOnViewLoaded.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
    using FenviDor.Locating;

    /// <summary>
    ///     ExtendedPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class ExtendedPropertyView : UserControl, ILocator
    {
        #region Constructors and Destructors

        public ExtendedPropertyView()
        {
            this.InitializeComponent();
        }

        #endregion
        #region Public Methods

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is passed as a factory, so the named elements are read when the helper
            // invokes it, not when Locate is called. Each key is a location frame from
            // ExtendedPropertyLocationTable, and each value is the element with the matching name.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                      {
                          { ExtendedPropertyLocationTable.UserLevelSuccessTextId, this.UserLevelSuccessTextId },
                          { ExtendedPropertyLocationTable.UserLevelFailedTextId, this.UserLevelFailedTextId },
                          { ExtendedPropertyLocationTable.UserLoginSuccessTextId, this.UserLoginSuccessTextId },
                          { ExtendedPropertyLocationTable.UserLoginFailedTextId, this.UserLoginFailedTextId },
                          { ExtendedPropertyLocationTable.UserLogoutTextId, this.UserLogoutTextId }
                      });
        }

        #endregion
    }
}
