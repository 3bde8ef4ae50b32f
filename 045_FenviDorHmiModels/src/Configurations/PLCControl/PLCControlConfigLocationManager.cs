/*
 * Resolves a location path inside a PLC control configuration to the object it names by consuming
 * frames from the front of the locating context. The first frame must be PLCControlInfos and the
 * next must be an index. The remaining frames then go to a PLCControlModelLocationManager for that
 * entry, and any other first frame throws NotRecognizedLocationFrameException.
 */
using System;
using System.Linq;
using FenviDor.Hmi.Configurations.PLCControl;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    ///<summary>
    ///PLCControl配置定位管理器
    ///</summary>
    public class PLCControlConfigLocationManager : LocationManager,ILocationChecker
    {
        readonly IPLCControlConfigModel _model;

        public PLCControlConfigLocationManager([NotNull] IPLCControlConfigModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue consumes the frame, so later managers see only the rest of the path. For
            // example, PLCControlInfos, index 2, TriggerAddress leaves just TriggerAddress for the
            // entry at position 2.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == PLCControlConfigLocationTable.PLCControlInfos)
            {
                // The index must be inside the entry list; an out-of-range index or a missing list
                // returns false.
                var index = (locatingContext.Dequeue<IndexLocationFrame>().Index);
                var model = _model.PLCControlInfos?.ElementAtOrDefault(index);
                if (model == null)
                    return false;
                return (new PLCControlModelLocationManager(model)).TryGetData(locatingContext, getData);
            }
            throw new NotRecognizedLocationFrameException(frame);
        }

        /// <summary>
        /// 判断当前定位是否可以定位。
        /// </summary>
        /// <param name="locatingContext"></param>
        /// <returns></returns>
        public bool CanLocate(LocatingContext locatingContext)
        {
            // Whether the path is valid is decided by the inherited IsLoactionValid.
            return IsLoactionValid(locatingContext);
        }
    }
}
