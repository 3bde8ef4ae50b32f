/*
 * Reports, searches and replaces the variable addresses used by a manual-calculation word-switch
 * action. Every walk starts with the pulse-width variable and then adds only the limit variables
 * in use. Both limits are added when LoopDirection is ForwardLoop or ReverseLoop; otherwise it
 * adds the upper limit for increasing functions or the lower limit for decreasing ones.
 * FindAddressesCore makes the same choice but tags each result with the parent location plus a
 * WordSwitchActionLocationTable frame. ReplaceAddressCore sends such a location through
 * ManualCaculateOperationLocationManager to reach the address again.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    /// <summary>
    /// Holds no address state of its own; each call builds new VariableAddressProvider instances
    /// over the model's current variables, so model changes show up in the next enumeration.
    /// </summary>
    public class ManualCaculateOperationAddressProvider : AddressProvider
    {
        private readonly IManualCaculateOperationData _model;
        /// <summary>
        /// Chooses the single relevant limit only when the model does not loop; for loop directions
        /// it is ignored.
        /// </summary>
        private readonly SwitchWordFuncType            _funcType;

        public ManualCaculateOperationAddressProvider([NotNull] IManualCaculateOperationData model, SwitchWordFuncType funcType)
        {
            _model = model       ?? throw new ArgumentNullException(nameof(model));
            _funcType   = funcType;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Pulse width is enumerated unconditionally and before any limit, so its addresses
            // always come first.
            foreach (var iWritableAddress in new VariableAddressProvider(_model.PluseWith).GetAddresses())
            {
                yield return iWritableAddress;
            }

            // Example: ForwardLoop with funcType Decrease yields pulse-width, then upper-limit,
            // then lower-limit addresses, because the loop check is made before the function type.
            if (_model.LoopDirection == LoopDirectionType.ForwardLoop || _model.LoopDirection == LoopDirectionType.ReverseLoop)
            {
                foreach (var iWritableAddress in new VariableAddressProvider(_model.UpperLimit).GetAddresses())
                {
                    yield return iWritableAddress;
                }

                foreach (var iWritableAddress in new VariableAddressProvider(_model.LowerLimit).GetAddresses())
                {
                    yield return iWritableAddress;
                }
            }
            else if (_funcType == SwitchWordFuncType.Increase || _funcType == SwitchWordFuncType.AssignPlus)
            {
                // Reached only without looping: Increase or AssignPlus uses just the upper bound,
                // so no lower-limit addresses are reported.
                foreach (var iWritableAddress in new VariableAddressProvider(_model.UpperLimit).GetAddresses())
                {
                    yield return iWritableAddress;
                }
            }
            else if (_funcType == SwitchWordFuncType.Decrease || _funcType == SwitchWordFuncType.AssignMinus)
            {
                // Any function type matching neither pair, without looping, yields pulse-width
                // addresses alone.
                foreach (var iWritableAddress in new VariableAddressProvider(_model.LowerLimit).GetAddresses())
                {
                    yield return iWritableAddress;
                }
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // Each result's location ends with the frame naming its source variable;
            // ReplaceAddressCore depends on that frame to find the same variable again.
            foreach (var keyValuePair in new VariableAddressProvider(_model.PluseWith).FindAddresses(parentLocation.AppendNew(WordSwitchActionLocationTable.PluseWith), filter))
            {
                yield return keyValuePair;
            }
            if (_model.LoopDirection == LoopDirectionType.ForwardLoop || _model.LoopDirection == LoopDirectionType.ReverseLoop)
            {
                foreach (var keyValuePair in new VariableAddressProvider(_model.UpperLimit).FindAddresses(parentLocation.AppendNew(WordSwitchActionLocationTable.UpperLimit), filter))
                {
                    yield return keyValuePair;
                }

                foreach (var keyValuePair in new VariableAddressProvider(_model.LowerLimit).FindAddresses(parentLocation.AppendNew(WordSwitchActionLocationTable.LowerLimit), filter))
                {
                    yield return keyValuePair;
                }
            }
            else if (_funcType == SwitchWordFuncType.Increase || _funcType == SwitchWordFuncType.AssignPlus)
            {
                foreach (var keyValuePair in new VariableAddressProvider(_model.UpperLimit).FindAddresses(parentLocation.AppendNew(WordSwitchActionLocationTable.UpperLimit), filter))
                {
                    yield return keyValuePair;
                }
            }
            else if (_funcType == SwitchWordFuncType.Decrease || _funcType == SwitchWordFuncType.AssignMinus)
            {
                foreach (var keyValuePair in new VariableAddressProvider(_model.LowerLimit).FindAddresses(parentLocation.AppendNew(WordSwitchActionLocationTable.LowerLimit), filter))
                {
                    yield return keyValuePair;
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager consumes the identity frame at the head of the context and
            // resolves the address inside the named variable; a frame it does not recognise makes
            // it throw.
            var data = new ManualCaculateOperationLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(data);
        }
    }
}
