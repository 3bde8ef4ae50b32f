/*
 * Resolves locations inside a user rights item. The only frame it recognizes is the label frame,
 * which yields the item's title text id when the item is in use.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item
{
    public class UserRightsItemLocationManager : LocationManager
    {
        private readonly IUserRightsItemModel _model;

        public UserRightsItemLocationManager([NotNull] IUserRightsItemModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Consumes one frame from the context. A frame other than the label frame is rejected
            // with an exception rather than a false result.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (locationFrame == UserRightsItemLocationTable.LableFrame)
            {
                // An unused item reports false, so its label cannot be located. getData is
                // optional, so a location can be tested without reading its data.
                if (_model.IsUse)
                {
                    if (getData != null)
                    {
                        getData(_model.TitleDescriptionId);
                    }
                    return true;
                }
                return false;
            }
            else
            {
                throw new NotRecognizedLocationFrameException(locationFrame);
            }
        }


    }
}
