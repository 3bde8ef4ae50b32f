/*
 * Collects the writable addresses held by a switch's actions, both for listing them and for search
 * and replace. Nothing is produced unless the switch is in use. Otherwise each action is handed,
 * by kind, to a dedicated address provider for bit, word, data transfer or recipe transfer
 * actions; window operation and function key actions add nothing. The search variant also builds a
 * location for each hit from the action's position and kind. Replacement resolves a locating
 * context back to an address through a location manager over the same model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew
{
    /// <summary>
    /// 开关设置，提供所有可回写的地址
    /// </summary>
    public class SwitchSettingsAddressProvider : AddressProvider
    {
        /// <summary>
        /// Read anew on every call, so changes to UseSwitch or the action list show up in the next
        /// enumeration.
        /// </summary>
        private readonly ISwitchSettingsData _model;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SwitchSettingsAddressProvider([NotNull] ISwitchSettingsData model)
        {
            // A null model is refused here, so the other members can use it without checks.
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// 获取能被回写的地址
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // When the switch is off, the sequence is empty even if actions are still stored.
            if (_model.UseSwitch)
            {
                foreach (var item in _model.ActionList)
                {
                    if (item is IBitSwitchActionData)
                    {
                        // The test is on the interface but the cast is to the concrete class, so a
                        // matching item must be that class; any other implementer makes the cast
                        // throw InvalidCastException.
                        var model = (BitSwitchActionData)item;
                        // A child provider is created per item and its addresses are yielded in
                        // place, so the result keeps the action order.
                        foreach (var childAddress in new BitSwitchActionAddressProvider(model).GetAddresses())
                        {
                            yield return childAddress;
                        }
                    }
                    else if (item is IWordSwitchActionData)
                    {
                        var model = (WordSwitchActionData)item;
                        foreach (var childAddress in new WordSwitchActionAddressProvider(model).GetAddresses())
                        {
                            yield return childAddress;
                        }
                    }
                    else if (item is IDataTransferSwitchActionData)
                    {
                        var model = (DataTransferSwitchActionData)item;
                        foreach (var childAddress in new DataTransferSwitchActionAddressProvider(model).GetAddresses())
                        {
                            yield return childAddress;
                        }
                    }
                    else if (item is IRecipeTransferSwitchActionData)
                    {
                        var model = (RecipeTransferSwitchActionData)item;
                        foreach (var childAddress in new RecipeTransferSwitchActionAddressProvider(model).GetAddresses())
                        {
                            yield return childAddress;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 在模型对象中寻找地址输入框，并将地址列表加入结果列表中
        /// </summary>
        /// <param name="parentLocation">模型对象的位置</param>
        /// <param name="filter">过滤地址条件</param>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.UseSwitch)
            {
                // Copies the list once so that i is a stable position for the locations; it counts
                // every action, including the kinds skipped below.
                var items = _model.ActionList.ToArray();
                for (var i = 0; i < items.Length; i++)
                {
                    var item = items[i];

                    if (item is IBitSwitchActionData)
                    {
                        var model = (BitSwitchActionData)item;
                        // The child provider receives this location as its parent, so every hit it
                        // returns sits under the action's index frame and the Bit frame.
                        var location = parentLocation
                            .AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(i))
                            .AppendNew(SwitchSettingsLocationTable.Bit);
                        foreach (var addressSearchResult
                            in new BitSwitchActionAddressProvider(model).FindAddresses(location, filter))
                        {
                            yield return addressSearchResult;
                        }

                        // Once a kind has matched, the remaining kind tests are skipped.
                        continue;
                    }

                    if (item is IWordSwitchActionData)
                    {
                        var model = (WordSwitchActionData)item;
                        // The path is parent, then index frame, then kind frame. For example, a
                        // word action third in the list, after any two other actions, gets
                        // GetIndexLocationFrame(2) followed by Word.
                        var location = parentLocation
                            .AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(i))
                            .AppendNew(SwitchSettingsLocationTable.Word);
                        foreach (var addressSearchResult
                            in new WordSwitchActionAddressProvider(model).FindAddresses(location, filter))
                        {
                            yield return addressSearchResult;
                        }

                        continue;
                    }

                    if (item is IDataTransferSwitchActionData)
                    {
                        var model = (DataTransferSwitchActionData)item;
                        var location = parentLocation
                            .AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(i))
                            .AppendNew(SwitchSettingsLocationTable.DataTransfer);
                        foreach (var addressSearchResult
                            in new DataTransferSwitchActionAddressProvider(model).FindAddresses(location, filter))
                        {
                            yield return addressSearchResult;
                        }

                        continue;
                    }

                    if (item is IRecipeTransferSwitchActionData)
                    {
                        var model = (RecipeTransferSwitchActionData)item;
                        // Recipe transfer actions are placed under the FormulaTransfer frame.
                        var location = parentLocation
                            .AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(i))
                            .AppendNew(SwitchSettingsLocationTable.FormulaTransfer);
                        foreach (var addressSearchResult
                            in new RecipeTransferSwitchActionAddressProvider(model).FindAddresses(location, filter))
                        {
                            yield return addressSearchResult;
                        }

                        continue;
                    }
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Asks a location manager built over the same model for the IWritableAddress at the
            // given locating context, hands it to options.Replace with null as the second
            // argument, and returns that result.
            return options.Replace(
                new SwitchSettingsLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
