/*
 * Resolves a location inside an operate-log component by reading one tab frame. It hands the rest
 * of the location to the manager of the matching sub-model: normal view, query settings or display
 * settings. Each sub-manager is built fresh over the matching IOperateLogModel property, so it
 * sees the model's current state.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart
{
    public class OperateLogLocationManager : LocationManager, ILocationChecker
    {
        private readonly IOperateLogModel _model;

        public OperateLogLocationManager([NotNull] IOperateLogModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // The next frame in the context selects the tab. Dequeue consumes it, so the
            // sub-managers see only the frames below it.
            var secondFrameTableCategory = locatingContext.Dequeue() as TabItemLocationFrame;
            if (secondFrameTableCategory == OperateLogLocationTable.OperateLogNormalModel)
            {
                return new Normal.OperateLogNormalLocationManager(_model.OperateLogNormalInfo).TryGetData(locatingContext, getData);
            }

            if (secondFrameTableCategory == OperateLogLocationTable.OperateLogQuery)
            {
                return new Query.OperateLogQueryLocationManager(_model.OperateLogQuery).TryGetData(locatingContext, getData);
            }

            if (secondFrameTableCategory == OperateLogLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithCondition.DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }

            // A frame that matches none of the three tab frames ends here with an exception
            // instead of returning false.
            throw new NotRecognizedLocationFrameException(secondFrameTableCategory);
        }

        #region Implementation of ILocationChecker

        /// <summary>
        /// Relies entirely on the inherited IsLoactionValid; nothing specific to operate logs is
        /// checked here.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        #endregion
    }
}
