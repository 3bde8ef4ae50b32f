/*
 * Validates the user-rights list properties and records errors in a rule context. With labels off,
 * each item goes to its own item checker at a path made of the items frame plus the item's
 * position. With view-detail info on, the chosen window must exist as a basic window, or an error
 * is added at the window frame. These paths match the ones the location manager resolves.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Rules;
using System.Linq;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal
{
    public class UserRightsNormalPropertyChecker :
        IChecker
    {
        private readonly IUserRightsNormalPropertyModel _model;

        public UserRightsNormalPropertyChecker(
            [NotNull] IUserRightsNormalPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public void Check(
            [NotNull] IRuleContext ruleContext,
            [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // A null item list is skipped rather than checked.
            if (!_model.UseLabel && _model.UserRightsItems != null)
            {
                var userRightsItemsLocation =
                    parentLocation.AppendNew(UserRightsNormalLocationTable.UserRightsItems);
                // Materialized once so IndexOf can give each item's position in the same list.
                var userRightsItems = _model.UserRightsItems.ToList();
                foreach (var item in userRightsItems)
                {
                    var itemChecker = new UserRightsItemChecker(item);
                    // IndexOf returns the first equal entry, so if the same item appears twice,
                    // both checks report the first position.
                    itemChecker.Check(
                        ruleContext,
                        userRightsItemsLocation.AppendNew(
                            UserRightsNormalLocationTable.GetIndexLocationFrame(
                                userRightsItems.IndexOf(item))));
                }
            }

            if (_model.UseViewDetailInfo)
            {
                // The window is checked only when view-detail info is on, so a stale window id is
                // ignored otherwise.
                if (!ruleContext.Services.WindowService.Exists(WindowType.Basic, _model.Window))
                {
                    ruleContext.AddErrorResult(
                        GetWindowError(),
                        parentLocation.AppendNew(UserRightsNormalLocationTable.Window));
                }
            }
        }

        /// <summary>
        /// The message text is resolved from a resource key each time this is called.
        /// </summary>
        public static string GetWindowError()
        {
            return
                StringParser.Parse(
                    "${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceFunction.WINDOW_ISNOT_VAILD}");
        }
    }
}
