/*
 * Validates the generic settings of a touch source, checking only the addresses that the current
 * trigger condition and touch simulation mode use. This is the same selection
 * TouchSourceGenericAddressProvider applies. Each address is checked at a location built from
 * TouchSourceLocationTable frames, so errors point at the setting that caused them. For the
 * Condition trigger it requires at least one condition and then checks every address each
 * condition contributes, located by that condition's index.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    /// <summary>
    /// 按键数据源配置的规则检查器
    /// </summary>
    public class TouchSourceGenericChecker : IChecker
    {
        private readonly ITouchSourceGenericModel _model;

        /// <summary>
        /// 构造按键数据源配置的规则检查器
        /// </summary>
        /// <param name="model">按键数据源的数据</param>
        public TouchSourceGenericChecker([NotNull]ITouchSourceGenericModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 按照规则检查
        /// </summary>
        /// <param name="ruleContext">规则检查的过程数据</param>
        /// <param name="parentLocation">当前数据源模型的位置</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // The bit and word trigger addresses exclude each other: only the one matching
            // TriggerCondition is checked.
            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.BitStatus)
            {
                new AddressChecker(_model.TriggerBitAddress).Check(ruleContext, parentLocation.AppendNew(TouchSourceLocationTable.TriggerBitAddress));
            }

            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.WordValue)
            {
                new AddressChecker(_model.TriggerWordAddress).Check(ruleContext, parentLocation.AppendNew(TouchSourceLocationTable.TriggerWordAddress));
            }

            // SingleTouch checks both word parameters, Swipe only the second, and any other mode
            // checks neither.
            if (_model.TouchSimulationMode == TouchSimulationModes.SingleTouch)
            {
                new AddressChecker(_model.WordParam1).Check(ruleContext, parentLocation.AppendNew(TouchSourceLocationTable.WordParam1));
            }

            if (_model.TouchSimulationMode == TouchSimulationModes.SingleTouch
                || _model.TouchSimulationMode == TouchSimulationModes.Swipe)
            {
                new AddressChecker(_model.WordParam2).Check(ruleContext, parentLocation.AppendNew(TouchSourceLocationTable.WordParam2));
            }

            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.Condition)
            {
                // An empty condition list yields a single error at the TriggerConditions location.
                // Since this block is the last step, the return skips only the per-condition
                // address checks.
                if (!_model.TriggerConditions.Any())
                {
                    ruleContext.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetLeastOneConditionError(), parentLocation.AppendNew(TouchSourceLocationTable.TriggerConditions));
                    return;
                }

                // Each condition's addresses are located under TriggerConditions plus its index
                // frame, matching the paths FindAddressesCore builds; for example, the second
                // condition gets index 1.
                var defaultLocation = parentLocation.AppendNew(TouchSourceLocationTable.TriggerConditions);
                var list = _model.TriggerConditions.ToList();
                foreach (var conditionModel in list)
                {
                    var graphicsConditionAddressProvider =
                        new GraphicsConditionAddressProvider(conditionModel);
                    foreach (var addressSearchResult in graphicsConditionAddressProvider.GetAddresses(
                        defaultLocation.AppendNew(
                        GraphicsVisibilityLocationTable.GetIndexLocationFrame(list.IndexOf(conditionModel)))))
                    {
                        AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
                    }
                }
            }
        }
    }
}
