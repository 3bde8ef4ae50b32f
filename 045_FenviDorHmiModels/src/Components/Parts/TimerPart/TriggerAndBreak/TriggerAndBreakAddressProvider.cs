/*
 * Gathers, searches and replaces the writable addresses used by a timer's trigger and close
 * settings. The trigger condition selects a bit address, a word address or a collection of
 * graphics conditions. The status register address is included independently whenever it is set
 * and enabled. The close condition can add the repeat frequency's addresses or a second condition
 * collection. FindAddressesCore tags each result with TriggerAndBreakLocationTable frames, with an
 * index frame per condition entry. ReplaceAddressCore resolves those locations through
 * TimerTriggerAndBreakLocationManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak
{
    internal class TriggerAndBreakAddressProvider : AddressProvider
    {
        private readonly ITimerTriggerAndBreakModel _model;

        public TriggerAndBreakAddressProvider([NotNull]ITimerTriggerAndBreakModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
            _model = model;
        }

        /// <summary>
        /// The checks are separate ifs, not else-ifs, so trigger, status register and close
        /// addresses can all appear in one list.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();

            if (_model.TriggerCondition == TriggerCondition.BitStatus) list.Add(_model.TriggerBitAddress);
            if (_model.TriggerCondition == TriggerCondition.WordValue) list.Add(_model.TriggerWordAddress);
            // Requires both a non-null address and IsStatusRegister.
            if (_model.StatusRegisterAddress != null && _model.IsStatusRegister) list.Add(_model.StatusRegisterAddress);
            if (_model.TriggerCondition == TriggerCondition.Condition)
            {
                foreach (var graphicsConditionModel in _model.TriggerConditionCollection)
                    list.AddRange(new GraphicsConditionAddressProvider(graphicsConditionModel).GetAddresses());
            }
            // The repeat frequency counts only when the close condition is ExceedFrequency and the
            // trigger is not BitStatus.
            if (_model.CloseCondition == CloseCondition.ExceedFrequency && _model.TriggerCondition != TriggerCondition.BitStatus)
                list.AddRange(new NumberAddressProvider(_model.RepeatFrequency).GetAddresses());
            // Each graphics condition model is expanded through its own provider, so an empty
            // collection adds nothing.
            if (_model.CloseCondition == CloseCondition.Condition)
            {
                foreach (var graphicsConditionModel in _model.CloseConditionCollection)
                    list.AddRange(new GraphicsConditionAddressProvider(graphicsConditionModel).GetAddresses());
            }
            return list;
        }

        /// <summary>
        /// Follows the same selection as GetAddresses, but attaches to each result a location under
        /// parentLocation.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            if (_model.TriggerCondition == TriggerCondition.BitStatus)
            {
                results.AddRange(AddressUtils.FindAddress(_model.TriggerBitAddress, parentLocation.AppendNew(TriggerAndBreakLocationTable.TriggerBitAddress), filter));
            }
            if (_model.TriggerCondition == TriggerCondition.WordValue)
            {
                results.AddRange(AddressUtils.FindAddress(_model.TriggerWordAddress, parentLocation.AppendNew(TriggerAndBreakLocationTable.TriggerWordAddress), filter));
            }
            if (_model.StatusRegisterAddress != null && _model.IsStatusRegister)
            {
                results.AddRange(AddressUtils.FindAddress(_model.StatusRegisterAddress, parentLocation.AppendNew(TriggerAndBreakLocationTable.StatusRegisterAddress), filter));
            }
            if (_model.TriggerCondition == TriggerCondition.Condition)
            {
                var triggerConditionLocation = parentLocation.AppendNew(TriggerAndBreakLocationTable.TriggerCondition);
                // Copied to a list so IndexOf gives each condition's position. With three
                // conditions, their results sit under index frames 0, 1 and 2 beneath the
                // TriggerCondition frame.
                var triggerConditions = _model.TriggerConditionCollection.ToList();
                foreach (var graphicsConditionModel in triggerConditions)
                {
                    results.AddRange(new GraphicsConditionAddressProvider(graphicsConditionModel).FindAddresses(triggerConditionLocation.AppendNew(TriggerAndBreakLocationTable.GetIndexLocationFrame(triggerConditions.IndexOf(graphicsConditionModel))), filter));
                }
            }
            // Uses the same guard as GetAddresses, so the repeat frequency is searched under
            // exactly the same states.
            if (_model.CloseCondition == CloseCondition.ExceedFrequency && _model.TriggerCondition != TriggerCondition.BitStatus)
            {
                results.AddRange(new NumberAddressProvider(_model.RepeatFrequency).FindAddresses(parentLocation.AppendNew(TriggerAndBreakLocationTable.RepeatFrequency), filter));
            }
            if (_model.CloseCondition == CloseCondition.Condition)
            {
                // Close conditions are placed under the TriggerConditionCollection frame, while
                // trigger conditions use the TriggerCondition frame, so the two sets get different
                // location prefixes.
                var closeConditionLocation = parentLocation.AppendNew(TriggerAndBreakLocationTable.TriggerConditionCollection);
                var closeConditions = _model.CloseConditionCollection.ToList();
                foreach (var graphicsConditionModel in closeConditions)
                {
                    results.AddRange(new GraphicsConditionAddressProvider(graphicsConditionModel).FindAddresses(closeConditionLocation.AppendNew(TriggerAndBreakLocationTable.GetIndexLocationFrame(closeConditions.IndexOf(graphicsConditionModel))), filter));
                }
            }
            return results;
        }

        /// <summary>
        /// The location manager finds the IWritableAddress at the given location, and
        /// options.Replace receives it with null as the second argument.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new TimerTriggerAndBreakLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
