/*
 * Supplies the addresses of a pipeline flow block for listing, searching and replacing. The flow
 * direction address counts only while SpeedTypes is Variables. Each trigger condition contributes
 * addresses through its own GraphicsConditionAddressProvider. Searching builds locations from
 * FlowBlockNormalLocationTable frames, and replacing resolves those same locations through
 * FlowBlockNormalLocationManager, which needs the pipeline info and display settings as well as
 * the flow block model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock
{
    /// <summary>
    /// 运动块地址存储切换程序
    /// </summary>
    public class FlowBlockNormalAddressProvider : AddressProvider
    {
        private readonly IFlowBlockNormalModel _model;
        private readonly IPipelineNormalModel _info;
        private readonly IDisplaySettingsWithConditionModel _display;

        public FlowBlockNormalAddressProvider(
            [NotNull] IFlowBlockNormalModel model,
            [NotNull] IPipelineNormalModel info,
            [NotNull] IDisplaySettingsWithConditionModel display)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
            _info = info;
            _display = display;
        }

        /// <summary>
        /// Lists the direction address (Variables mode only), followed by the addresses of each
        /// trigger condition in list order.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            if (_model.SpeedTypes == ValuesType.Variables)
            {
                addresses.Add(_model.FlowDirAddress);
            }

            foreach (var model in _model.TriggerConditions)
            {
                addresses.AddRange(new GraphicsConditionAddressProvider(model).GetAddresses());
            }
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var l = new List<AddressSearchResult>();
            // The filter is tested here first, so a rejected direction address is never passed on
            // for a location to be built.
            if (_model.SpeedTypes == ValuesType.Variables &&
                filter(_model.FlowDirAddress))
            {
                l.AddRange(AddressUtils.FindAddress(_model.FlowDirAddress, parentLocation.AppendNew(FlowBlockNormalLocationTable.FlowDirAddress), filter));
            }
            // Conditions are searched only when condition flow is enabled and at least one
            // condition exists. Each result location is TriggerConditions followed by the
            // condition's index frame; for example, the third condition gets index 2.
            if (_model.IsUseConditionFlow && _model.TriggerConditions.Any())
            {
                var conditionLocation = parentLocation.AppendNew(FlowBlockNormalLocationTable.TriggerConditions);
                // ToList gives an indexable list, so each condition's position can be turned into
                // an index frame that the location manager later uses to pick it out again.
                var arr = _model.TriggerConditions.ToList();
                foreach (var model in arr)
                {
                    l.AddRange(new GraphicsConditionAddressProvider(model).FindAddresses(conditionLocation.AppendNew(FlowBlockNormalLocationTable.GetIndexLocationFrame(arr.IndexOf(model))), filter));
                }
            }

            return l;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // A new location manager, given all three models, resolves the located address, and
            // options.Replace then turns it into the replacement.
            return options.Replace(new FlowBlockNormalLocationManager(_model, _info, _display).GetData<IWritableAddress>(locatingContext));
        }
    }
}
