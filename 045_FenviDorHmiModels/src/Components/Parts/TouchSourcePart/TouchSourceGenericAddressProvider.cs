/*
 * Lists and locates the writable addresses a touch source's generic settings actually use,
 * selected by its trigger condition and touch simulation mode. GetAddresses yields the bare
 * addresses, while FindAddressesCore pairs each matching address with a location built from
 * TouchSourceLocationTable frames. TouchSourceGenericLocationMananger reads those frames back in
 * ReplaceAddressCore to reach the address being replaced. Addresses inside trigger conditions come
 * from one GraphicsConditionAddressProvider per condition model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    /// <summary>
    /// 提供按键数据源配置的字地址列表（触发位地址和功能字地址）
    /// </summary>
    public class TouchSourceGenericAddressProvider : AddressProvider
    {
        private readonly ITouchSourceGenericModel _model;

        /// <summary>
        /// 构造按键数据源地址的提供器
        /// </summary>
        /// <param name="model">按键数据源的数据</param>
        public TouchSourceGenericAddressProvider([NotNull]ITouchSourceGenericModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 提供按键数据源的地址列表
        /// </summary>
        /// <returns>地址列表</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // At most one trigger address is produced, the one matching TriggerCondition; with
            // WordValue the bit address is skipped even if it holds a value.
            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.BitStatus)
            {
                yield return _model.TriggerBitAddress;
            }

            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.WordValue)
            {
                yield return _model.TriggerWordAddress;
            }

            // A mode other than SingleTouch or Swipe yields no word parameter address at all.
            if (_model.TouchSimulationMode == TouchSimulationModes.SingleTouch)
            {
                yield return _model.WordParam1;
            }

            // WordParam2 is used by both SingleTouch and Swipe,
            // while WordParam1 is used by SingleTouch only.
            if (_model.TouchSimulationMode == TouchSimulationModes.SingleTouch
                || _model.TouchSimulationMode == TouchSimulationModes.Swipe)
            {
                yield return _model.WordParam2;
            }

            // With the Condition trigger, each condition model's addresses follow in list order;
            // an empty list adds nothing.
            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.Condition)
            {
                foreach (var address 
                    in _model.TriggerConditions.SelectMany(
                        graphicsConditionModel 
                        => new GraphicsConditionAddressProvider(graphicsConditionModel).GetAddresses()))
                {
                    yield return address;
                }
            }
        }

        /// <summary>
        /// 定位字地址
        /// </summary>
        /// <param name="parentLocation">父位置</param>
        /// <param name="filter">筛选地址的条件</param>
        /// <returns>字地址</returns>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // The fixed addresses are collected into a list first and yielded before the condition
            // addresses, keeping the same order as GetAddresses. Each one is passed through filter
            // by AddressUtils.FindAddress, so only matching addresses reach the result.
            var result = new List<AddressSearchResult>();

            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.BitStatus)
            {
                result.AddRange(AddressUtils.FindAddress(_model.TriggerBitAddress, parentLocation.AppendNew(TouchSourceLocationTable.TriggerBitAddress), filter));
            }

            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.WordValue)
            {
                result.AddRange(AddressUtils.FindAddress(_model.TriggerWordAddress, parentLocation.AppendNew(TouchSourceLocationTable.TriggerWordAddress), filter));
            }

            if (_model.TouchSimulationMode == TouchSimulationModes.SingleTouch)
            {
                result.AddRange(AddressUtils.FindAddress(_model.WordParam1, parentLocation.AppendNew(TouchSourceLocationTable.WordParam1), filter));
            }

            if (_model.TouchSimulationMode == TouchSimulationModes.SingleTouch
                || _model.TouchSimulationMode == TouchSimulationModes.Swipe)
            {
                result.AddRange(AddressUtils.FindAddress(_model.WordParam2, parentLocation.AppendNew(TouchSourceLocationTable.WordParam2), filter));
            }

            foreach (var searchResult in result)
            {
                yield return searchResult;
            }

            // Condition results are located under the TriggerConditions frame followed by an index
            // frame. This is the same path shape that GetDataCore in the location manager expects.
            if (_model.TriggerCondition == Hmi.Components.Parts.TimerPart.TriggerCondition.Condition && _model.TriggerConditions.Any())
            {
                // The list snapshot serves only to find each condition's position; for example,
                // the third condition gets index frame 2.
                var list = _model.TriggerConditions.ToList();
                foreach (var address in _model.TriggerConditions.SelectMany(conditionModel => new GraphicsConditionAddressProvider(conditionModel).FindAddresses(parentLocation.AppendNew(TouchSourceLocationTable.TriggerConditions).AppendNew(GraphicsVisibilityLocationTable.GetIndexLocationFrame(list.IndexOf(conditionModel))), filter)))
                {
                    yield return address;
                }
            }
        }

        /// <summary>
        /// 替换字地址
        /// </summary>
        /// <param name="locatingContext">定位当前元素的上下文</param>
        /// <param name="options">替换字地址的选项</param>
        /// <returns>新字地址</returns>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context is resolved against this model to the address at a path
            // FindAddressesCore produced; options then turn that address into the new one.
            return options.Replace(new TouchSourceGenericLocationMananger(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
