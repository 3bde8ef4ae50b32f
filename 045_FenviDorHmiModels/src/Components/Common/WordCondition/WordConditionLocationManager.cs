/*
 * Resolves a location path inside a word condition. It takes one identity frame naming the A or B
 * variable view. With no frames left, the matching IVariable itself goes to the callback;
 * otherwise the rest of the path goes to a VariableAddressLocationManager for that variable. The B
 * view resolves only when Relationship is not None, mirroring WordConditionAddressProvider, which
 * builds these same paths.
 */
using System;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.WordCondition
{
    public class WordConditionLocationManager : LocationManager
    {
        private readonly IWordCondition _model;

        public WordConditionLocationManager(IWordCondition model)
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

            var identityTag = locatingContext.Dequeue<IdentityLocationFrame>();

            // When the path ends here, getData receives the IVariable object, not an address;
            // reaching an address needs the further frame that VariableAddressLocationManager
            // consumes.
            if (identityTag == WordConditionLocationTable.VariableAView)
            {
                if (locatingContext.HasFrame == false)
                {
                    if (getData != null)
                    {
                        getData(_model.AValue);
                    }
                    return true;
                }
                return new VariableAddressLocationManager(_model.AValue).TryGetData(locatingContext, getData);
            }
            if (identityTag == WordConditionLocationTable.VariableBView)
            {
                if (_model.Relationship != RelationshipType.None)
                {
                    if (locatingContext.HasFrame == false)
                    {
                        if (getData != null)
                        {
                            getData(_model.BValue);
                        }
                        return true;
                    }
                    return new VariableAddressLocationManager(_model.BValue).TryGetData(locatingContext, getData);
                }
                // With Relationship None the B view frame is recognized but has nothing behind it,
                // so the result is false instead of an exception.
                return false;
            }

            // Any frame other than the two view frames is not part of a word condition path.
            throw new NotRecognizedLocationFrameException(identityTag);
        }
    }
}
