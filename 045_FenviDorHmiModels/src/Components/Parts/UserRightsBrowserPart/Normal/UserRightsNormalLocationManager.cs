/*
 * Resolves a location path inside the user-rights list properties. It dequeues one identity frame.
 * The window frame only reports whether view-detail info is on. The items frame is followed by an
 * index frame, and the rest of the path goes to an item location manager built for that entry. Any
 * other frame raises NotRecognizedLocationFrameException.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal
{
    public class UserRightsNormalLocationManager
        : LocationManager
    {
        private readonly IUserRightsNormalPropertyModel _model;
        
        public UserRightsNormalLocationManager(
            [NotNull] IUserRightsNormalPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }
        
        protected override bool GetDataCore(
            LocatingContext locatingContext,
            Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            // The window frame succeeds only while UseViewDetailInfo is true, and getData is not
            // called on this branch.
            if (locationFrame == UserRightsNormalLocationTable.Window)
            {
                if (_model.UseViewDetailInfo)
                {
                    return true;
                }
                return false;
            }

            if (locationFrame == UserRightsNormalLocationTable.UserRightsItems)
            {
                // Items are reachable only when labels are off, the same mode in which the checker
                // builds item paths.
                if (!_model.UseLabel)
                {
                    var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                    var items = _model.UserRightsItems.ToList();
                    // An index at or past the end fails quietly with false: with three items,
                    // index 2 resolves but index 3 does not.
                    if (items.Count > indexLocationFrame.Index)
                    {
                        return new UserRightsItemLocationManager(items[indexLocationFrame.Index]).
                            TryGetData(locatingContext, getData);
                    }
                }
                return false;
            }
            
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
