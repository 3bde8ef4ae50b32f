/*
 * Names the location frames of a graphics visibility setting and resolves such a location back to
 * data. Each table getter builds a new frame instance, so the == comparisons in GetDataCore depend
 * on how the frame types define equality. The manager reads an identity frame first. For
 * ControlLogic it then reads an index frame and passes the remaining path to a
 * GraphicsConditionLocationManager for that condition. User level and permission frames resolve
 * without yielding data, and any other frame throws.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting
{
    /// <summary>
    /// These frames are the ones the visibility checker and address provider append when they
    /// report locations.
    /// </summary>
    public class GraphicsVisibilityLocationTable
    {
        #region Public Properties

        [NotNull]
        public static IdentityLocationFrame CheckUserPermission
        {
            get
            {
                return new IdentityLocationFrame("CheckUserPermission");
            }
        }

        [NotNull]
        public static IdentityLocationFrame UserLevel
        {
            get
            {
                return new IdentityLocationFrame("UserLevel");
            }
        }

        /// <summary>
        /// Gives the position of a condition within ConditionCollection and follows a ControlLogic
        /// frame.
        /// </summary>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }

        [NotNull]
        public static IdentityLocationFrame ControlLogic
        {
            get
            {
                return new IdentityLocationFrame("ControlLogic");
            }
        }

        #endregion
    }

    public class GraphicsVisibilityLocationManager : LocationManager
    {
        #region Private Fields

        private readonly IGraphicsVisibilityModel _model;

        #endregion

        #region Constructors

        public GraphicsVisibilityLocationManager([NotNull] IGraphicsVisibilityModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Frames are consumed in order, so a ControlLogic location must carry an index frame right
        /// after the identity frame.
        /// </summary>
        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityLocationFrame == GraphicsVisibilityLocationTable.ControlLogic)
            {
                // While control logic is off, a ControlLogic location no longer points at anything
                // and resolves as not found.
                if (_model.IsControlLogic)
                {
                    var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                    // The index selects directly from a list snapshot, so an index past the end
                    // throws ArgumentOutOfRangeException. For example, ControlLogic then index 1
                    // resolves inside the second condition.
                    return new GraphicsConditionLocationManager(_model.ConditionCollection.ToList()[index]).TryGetData(locatingContext, getData);
                }
                return false;
            }
            else if (identityLocationFrame == GraphicsVisibilityLocationTable.CheckUserPermission)
            {
                // These locations only mark a setting and hold no address, so they report success
                // without calling getData.
                return true;
            }
            else if (identityLocationFrame == GraphicsVisibilityLocationTable.UserLevel)
            {
                return true;
            }
            else
            {
                throw new NotRecognizedLocationFrameException(identityLocationFrame);
            }
        }

        #endregion
    }
}
