/*
 * Resolves a locating path against an indicator model, turning a queue of location frames into the
 * address or state object it names. GetDataCore dequeues one identity frame and checks that the
 * indicator's current settings make that target exist. It then either hands the target to the
 * getData callback when no frames remain, or passes the rest of the path to an
 * AddressLocationManager or StateLocationManager. IndicatorPropertyLocationTable supplies the
 * frames that callers put into the path and that GetDataCore compares against.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty
{
    public class IndicatorPropertyLocationManager : LocationManager
    {
        [NotNull]
        private readonly IIndicatorPropertyModel _model;

        /// <summary>
        /// The model is read on every lookup, so a result reflects the model's settings at call
        /// time, not at construction.
        /// </summary>
        public IndicatorPropertyLocationManager([NotNull] IIndicatorPropertyModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Both checks run before any frame is dequeued, so a false result here leaves the
            // context's frames untouched.
            if (!_model.UseIndicator)
            {
                return false;
            }
            if (_model.DisplayType == IndicatorDisplayType.DisplayingSystemState)
            {
                return false;
            }
            // The first frame selects the target. The branches below return false when the current
            // control type makes that target unavailable, or when the indicator shares the
            // switch's address.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == IndicatorPropertyLocationTable.BitAddress)
            {
                if (_model.RegisterControlType != RegisterControlType.BitRegister)
                {
                    return false;
                }
                if (_model.IsSameAsSwitchAddress)
                {
                    return false;
                }
                // With no frames left the address itself is the result. getData may be null, in
                // which case the call only reports that the target exists.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.BitAddress);
                    }
                    return true;
                }
                // Remaining frames address something inside the bit address, so the lookup
                // continues in an AddressLocationManager built on it.
                return new AddressLocationManager(_model.BitAddress).TryGetData(locatingContext, getData);
            }
            else if (frame == IndicatorPropertyLocationTable.WordAddress)
            {
                if (_model.RegisterControlType != RegisterControlType.WordRegister)
                {
                    return false;
                }
                if (_model.IsSameAsSwitchAddress)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.WordAddress);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.WordAddress).TryGetData(locatingContext, getData);
            }
            else if (frame == IndicatorPropertyLocationTable.Collection)
            {
                // A Bit register has no state list to locate in here.
                if (_model.RegisterControlType == RegisterControlType.BitRegister)
                {
                    return false;
                }
                // Starts as an empty list. If the control type is neither WordRegister nor
                // MultiBitCombine, it stays empty and any index throws
                // ArgumentOutOfRangeException.
                List<IStateModel> stateCollection = new List<IStateModel>();
                if (_model.RegisterControlType == RegisterControlType.WordRegister)
                {
                    stateCollection = _model.WordStateCollection.ToList();
                }
                if (_model.RegisterControlType == RegisterControlType.MultiBitCombine)
                {
                    stateCollection = _model.MultiStateCollection.ToList();
                }
                // After Collection the path must carry an index frame. For example, Collection
                // then index 2 selects the third state, and the frames after it are resolved by a
                // StateLocationManager for that state. An index outside the list throws
                // ArgumentOutOfRangeException from the List indexer.
                var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                return new StateLocationManager(stateCollection[indexLocationFrame.Index]).TryGetData(locatingContext, getData);
            }
            else if (frame == IndicatorPropertyLocationTable.MultiCombineAddress)
            {
                if (_model.RegisterControlType != RegisterControlType.MultiBitCombine)
                {
                    return false;
                }
                if (_model.IsSameAsSwitchAddress)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.MultiCombineAddress);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.MultiCombineAddress).TryGetData(locatingContext, getData);
            }
            else if (frame == IndicatorPropertyLocationTable.InvalidInputNotificationAddress)
            {
                // Unlike the register addresses, this target depends only on NotifyInvalidInput,
                // not on control type or on sharing the switch address.
                if (!_model.NotifyInvalidInput)
                {
                    return false;
                }
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.InvalidInputNotificationAddress);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.InvalidInputNotificationAddress).TryGetData(locatingContext, getData);
            }
            else
            {
                // Any other frame, including the table's WordRegisterPart, MultiCombinePart and
                // wordConditionBox1, is not handled here and ends in this exception.
                throw new NotRecognizedLocationFrameException(frame);
            }
        }
    }

    /// <summary>
    /// Each getter builds a new frame instance, so matching in GetDataCore depends on how location
    /// frames compare with ==, not on instance identity.
    /// </summary>
    public class IndicatorPropertyLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame BitAddress { get { return new IdentityLocationFrame("BitAddress"); } }

        [NotNull]
        public static IdentityLocationFrame WordAddress { get { return new IdentityLocationFrame("WordAddress"); } }

        [NotNull]
        public static IdentityLocationFrame InvalidInputNotificationAddress { get { return new IdentityLocationFrame("InvalidInputNotificationAddress"); } }

        [NotNull]
        public static IdentityLocationFrame Collection { get { return new IdentityLocationFrame("Collection"); } }

        [NotNull]
        public static IdentityLocationFrame WordRegisterPart { get { return new IdentityLocationFrame("WordRegisterPart"); } }

        [NotNull]
        public static IdentityLocationFrame MultiCombinePart { get { return new IdentityLocationFrame("MultiCombinePart"); } }

        /// <summary>
        /// Builds the index frame that must follow Collection in a path, selecting a state by its
        /// zero-based position.
        /// </summary>
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }

        [NotNull]
        public static IdentityLocationFrame MultiCombineAddress { get { return new IdentityLocationFrame("MultiCombineAddress"); } }

        [NotNull]
        public static IdentityLocationFrame wordConditionBox1 { get { return new IdentityLocationFrame("wordConditionBox1"); } }
    }
}
