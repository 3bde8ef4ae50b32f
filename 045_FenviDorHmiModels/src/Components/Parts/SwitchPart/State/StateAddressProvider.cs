/*
 * Supplies the addresses used by one indicator state, which come only from its range condition.
 * When ConditionType is Range, listing and searching delegate to the word-condition handling of
 * RangeConditionInfo; any other condition type yields no addresses. Searches nest the condition
 * under the wordConditionBox1 frame, which is the frame StateLocationManager expects when
 * resolving a replacement.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.State
{
    internal class StateAddressProvider : AddressProvider
    {
        private readonly IStateModel _model;

        public StateAddressProvider([NotNull]IStateModel model)
        {
            if(model==null)throw new System.ArgumentNullException(nameof(model));
            _model = model;
        }

        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result=new List<IWritableAddress>();

            // Other condition types, including bit conditions, return an empty list;
            // BitConditionInfo is never read here.
            if(_model.ConditionType== StateConditionType.Range)
            {
                result.AddRange(new WordConditionAddressProvider(_model.RangeConditionInfo).GetAddresses());
            }
            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, System.Func<IAddress, bool> filter)
        {
            var result=new List<AddressSearchResult>();

            if(_model.ConditionType== StateConditionType.Range)
            {
                result.AddRange(new WordConditionAddressProvider(_model.RangeConditionInfo).FindAddresses(parentLocation.AppendNew(IndicatorPropertyLocationTable.wordConditionBox1),filter));
            }

            return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Replacement does not check ConditionType; it resolves purely from the frames in the
            // locating context.
            return options.Replace(new StateLocationManager(_model).GetData<IWritableAddress>(locatingContext),null);
        }

    }
}
