/*
 * Resolves a location inside a meter to the object stored there. The first frame picks one of
 * three parts, and the rest of the location is passed to that part's own location manager.
 * CanLocate reports whether a location resolves, using the check inherited from LocationManager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart
{
    public class MeterLocationManager : LocationManager, ILocationChecker
    {

        readonly IMeterModel _model;

        public MeterLocationManager([NotNull]IMeterModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }

        /// <summary>
        /// Dequeue consumes the tab frame before delegating, so the child manager sees only the
        /// frames below it. A frame that is not a TabItemLocationFrame becomes null through the as
        /// cast. It then matches none of the three branches and ends in
        /// NotRecognizedLocationFrameException, as any unknown tab frame does.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) { throw new ArgumentNullException("locatingContext"); }
            TabItemLocationFrame frame = locatingContext.Dequeue() as TabItemLocationFrame;

            if (frame == MeterLocationTable.MeterNormal)
            {
                return new MeterNormalLocationManager(_model.MeterNormalInfo).TryGetData(locatingContext, getData);
            }
            if (frame == MeterLocationTable.DynamicGraph)
            {
                return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
            }
            if (frame == MeterLocationTable.DisplaySetting)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(frame);
        }

        #region ILocationChecker メンバー

        /// <summary>
        /// Delegates to the inherited IsLoactionValid and adds no meter-specific rule.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        #endregion
    }
}
