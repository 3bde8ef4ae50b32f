/*
 * Code-behind for the user-rights query settings view. It resolves location requests for the query
 * register and the query trigger bit to their named controls, once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    /// <summary>
    /// UserRightQueryPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class UserRightQueryPropertyView : ILocator
    {
        public UserRightQueryPropertyView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Each location frame maps to one named control; the dictionary is built lazily
            // through the factory passed to LocatingHelper.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {
                    UserRightQueryPropertyLocationTable.QueryRegister,
                    QueryRegister
                },
                {
                    UserRightQueryPropertyLocationTable.QueryTriggerBit,
                    QueryTriggerBit
                },
            });
        }
    }
}
