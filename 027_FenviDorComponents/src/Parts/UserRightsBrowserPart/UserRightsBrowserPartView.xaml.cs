/*
 * Code-behind for the normal user-rights view that the normal property view model's GetView
 * creates. Locate handles a request for the user-rights item list directly by turning on
 * highlighting for the grid. Any other frame is resolved after the view loads.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Locating;
using System.Threading.Tasks;
using FenviDor.Locating;
using System;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using System.Collections.Generic;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
using Torvoto.Presentation.Behaviors;

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    /// <summary>
    /// 用户权限
    /// </summary>
    public partial class UserRightNormalPropertyView : ILocator
    {
        public UserRightNormalPropertyView()
        {
            this.InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // For the items frame, highlighting is enabled on the grid straight away and the task
            // returns already completed, without waiting for the view to load.
            if (locatingContext.Peek<IdentityLocationFrame>() == UserRightsNormalLocationTable.UserRightsItems)
            {
                HighlightElementBehavior.SetIsEnabled(dg, true);
                return TaskExtensions.FromResult();
            }

            // The item-label frame maps to the same grid as the items frame, so locating a label
            // lands on the whole grid rather than a single cell.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {UserRightsNormalLocationTable.Window, PopWindow},
                    {UserRightsNormalLocationTable.UserRightsItems, dg},
                    {UserRightsItemLocationTable.LableFrame, dg}
                });
        }
    }
}
