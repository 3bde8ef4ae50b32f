/*
 * Gathers the writable addresses an indicator setting refers to, either as a flat list or as
 * search results tagged with a location path. Both return nothing unless the indicator is in use
 * and shown in register mode. They then pick a branch by register control type: bit, word or
 * multi-bit combine. The word and multi-bit branches also include the invalid-input notification
 * address when it is enabled, and recurse into each state through StateAddressProvider.
 * Replacement works the other way: IndicatorPropertyLocationManager resolves one address from a
 * locating context, and that address is handed to the replace options.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Locating;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty
{
    internal class IndicatorAddressProvider : AddressProvider
    {
        /// <summary>
        /// The indicator settings are read afresh on every call and nothing is cached, so results
        /// follow the model's current values.
        /// </summary>
        private readonly IIndicatorPropertyModel _model;

        public IndicatorAddressProvider([NotNull]IIndicatorPropertyModel model)
        {
            if(model==null)throw new System.ArgumentNullException(nameof(model));
            _model = model;
        }

        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result=new List<IWritableAddress>();
            // The early exit returns an empty list, never null. The same holds when DisplayType is
            // not RegisterMode, because no branch then runs.
            if(!_model.UseIndicator)return result;


            if(_model.DisplayType == IndicatorDisplayType.RegisterMode)
			{
			    if(_model.RegisterControlType == RegisterControlType.BitRegister)
			    {
					GetValue(result,_model.BitAddress);
			    }
                if(_model.RegisterControlType == RegisterControlType.WordRegister)
                {
					 GetValue(result, _model.WordAddress);
                    // The notification address is added even when IsSameAsSwitchAddress is true;
                    // only the main register address goes through GetValue.
                    if(_model.NotifyInvalidInput )result.Add(_model.InvalidInputNotificationAddress);
                    foreach(var item in _model.WordStateCollection)
                    {
                        // Each state adds only the addresses of its range condition, so states
                        // with other condition types contribute nothing.
                        result.AddRange(new StateAddressProvider(item).GetAddresses());
                    }
                }
                if(_model.RegisterControlType == RegisterControlType.MultiBitCombine)
                {
                    GetValue(result, _model.MultiCombineAddress);
                    if (_model.NotifyInvalidInput) result.Add(_model.InvalidInputNotificationAddress);
                    foreach (var item in _model.MultiStateCollection)
                    {
                        result.AddRange(new StateAddressProvider(item).GetAddresses());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the register address only when the indicator does not share the switch's address,
        /// which keeps that address out of the indicator's own list.
        /// </summary>
        private void GetValue(List<IWritableAddress> result,IWritableAddress address)
        {
            if(!_model.IsSameAsSwitchAddress)result.Add(address);
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, System.Func<IAddress, bool> filter)
        {
            var result=new List<AddressSearchResult>();
            if(_model.UseIndicator)
            {
                if(_model.DisplayType == IndicatorDisplayType.RegisterMode)
			    {
			        if(_model.RegisterControlType == RegisterControlType.BitRegister)
			        {
                        // Each found address carries the parent location plus a frame naming its
                        // field, such as BitAddress, so results from different fields can be told
                        // apart.
                        if(!_model.IsSameAsSwitchAddress)result.AddRange(AddressUtils.FindAddress(_model.BitAddress, parentLocation.AppendNew(IndicatorPropertyLocationTable.BitAddress), filter));
			        }
                    if(_model.RegisterControlType == RegisterControlType.WordRegister)
                    {
                         if(!_model.IsSameAsSwitchAddress)result.AddRange(AddressUtils.FindAddress(_model.WordAddress, parentLocation.AppendNew(IndicatorPropertyLocationTable.WordAddress), filter));
                        if(_model.NotifyInvalidInput)result.AddRange(AddressUtils.FindAddress(_model.InvalidInputNotificationAddress,parentLocation.AppendNew(IndicatorPropertyLocationTable.InvalidInputNotificationAddress),filter));
                        // The states are copied to a list once, so IndexOf and the loop see the
                        // same sequence.
                        var collection=_model.WordStateCollection.ToList();
                        var collectionLocation=parentLocation.AppendNew(IndicatorPropertyLocationTable.Collection);
                        foreach(var item in collection)
                        {
                            // The state's frame holds the index that IndexOf returns in the
                            // snapshot. For three distinct states, the second gets the Collection
                            // frame followed by index 1.
                            var itemLocation=collectionLocation.AppendNew(IndicatorPropertyLocationTable.GetIndexLocationFrame(collection.IndexOf(item)));
                            result.AddRange(new StateAddressProvider(item).FindAddresses(itemLocation,filter));
                        }
                    }
                    if(_model.RegisterControlType == RegisterControlType.MultiBitCombine)
                    {
                         if(!_model.IsSameAsSwitchAddress)result.AddRange(AddressUtils.FindAddress(_model.MultiCombineAddress, parentLocation.AppendNew(IndicatorPropertyLocationTable.MultiCombineAddress), filter));
                        if(_model.NotifyInvalidInput)result.AddRange(AddressUtils.FindAddress(_model.InvalidInputNotificationAddress,parentLocation.AppendNew(IndicatorPropertyLocationTable.InvalidInputNotificationAddress),filter));
                        var collection=_model.MultiStateCollection.ToList();
                        // The multi-bit states use the same Collection frame as the word states.
                        // Only one of the two branches runs, since each tests a different
                        // RegisterControlType value.
                        var collectionLocation=parentLocation.AppendNew(IndicatorPropertyLocationTable.Collection);
                        foreach(var item in collection)
                        {
                            var itemLocation=collectionLocation.AppendNew(IndicatorPropertyLocationTable.GetIndexLocationFrame(collection.IndexOf(item)));
                            result.AddRange(new StateAddressProvider(item).FindAddresses(itemLocation,filter));
                        }
                    }

                }



            }






            return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // IndicatorPropertyLocationManager resolves the address named by the locating
            // context's frames, and the value returned by options.Replace is passed back.
            return options.Replace(new IndicatorPropertyLocationManager(_model).GetData<IWritableAddress>(locatingContext),null);
        }

    }
}
