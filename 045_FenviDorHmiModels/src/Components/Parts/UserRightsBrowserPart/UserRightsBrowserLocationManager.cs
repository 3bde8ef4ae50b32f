namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
    using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;

    /// <summary>
    /// Location manager for user rights browser.
    /// </summary>
    public class UserRightsBrowserLocationManager : LocationManager, ILocationChecker
    {
        private readonly Hmi.Components.Parts.UserRightsBrowserPart.IUserRightsBrowserModel _model;
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRightsBrowserLocationManager"/> class.
        /// </summary>
        /// <param name="model">Model.</param>
        public UserRightsBrowserLocationManager([NotNull] Hmi.Components.Parts.UserRightsBrowserPart.IUserRightsBrowserModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        #region ILocationChecker 成员

        /// <summary>
        /// Get data in LocatingContext.
        /// </summary>
        /// <param name="locatingContext">The locating context object.</param>
        /// <param name="getData">Action to get data when it is not a pass control,nullable.</param>
        /// <returns>True if call action, false if not call.</returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Takes one frame from the context. The rest of the context is handed to the part's
            // manager.
            var nextLocation = locatingContext.Dequeue() as TabItemLocationFrame;
            //查询属性部分
            if (nextLocation == UserRightsBrowserLocationTable.QueryProperty)
            {
                return new UserRightQueryPropertyLocationManager(_model.UserRightQueryPropertyInfo).TryGetData(locatingContext, getData);
            }
            //显示设置属性部分
            if (nextLocation == UserRightsBrowserLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }
            //用户权限浏览属性部分
            if (nextLocation == UserRightsBrowserLocationTable.UserRightsNormalPropertyInfo)
            {
                return new UserRightsNormalLocationManager(_model.UserRightsNormalPropertyInfo).TryGetData(locatingContext, getData);
            }
            // Reached for a null frame, for a frame that is not a TabItemLocationFrame, or for one
            // not in the table. All of these throw instead of returning false.
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(nextLocation);
        }

        /// <summary>
        /// Returns whether the output of location manager is displayed.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <returns>True if the control should be displayed for location, false otherwise.</returns>
        public bool CanLocate(LocatingContext locatingContext)
        {
            // Only reports whether the location is valid, by calling the base IsLoactionValid. It
            // does not resolve any data.
            return IsLoactionValid(locatingContext);
        }

        #endregion
    }
}
