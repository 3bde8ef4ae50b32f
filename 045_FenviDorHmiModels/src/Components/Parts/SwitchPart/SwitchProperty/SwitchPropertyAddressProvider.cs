/*
 * Collects the PLC addresses used by a switch's action list and locates them for search and
 * replace. Each action is matched against the bit, word, data-transfer and formula-transfer model
 * interfaces and handed to the provider for that kind. Actions of any other kind add nothing. The
 * search path nests each result under the action list, then the action's position in the list,
 * then a frame for its kind. Replacement does not walk the list: the location manager resolves the
 * address directly from the locating context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty
{
    class SwitchPropertyAddressProvider : AddressProvider
    {
        /// <summary>
        /// The switch property whose action list is read on every call, so the results follow the
        /// model's current actions rather than a snapshot taken at construction.
        /// </summary>
        private readonly ISwitchPropertyModel _model;

        public SwitchPropertyAddressProvider([NotNull]ISwitchPropertyModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }
        
        /// <summary>
        /// Flattens the addresses of all supported actions into one list, in the order the actions
        /// appear; an empty action list yields an empty list.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses() {
            var addresses = new List<IWritableAddress>();
            foreach (var action in _model.ActionList) {
                // The type tests run in a fixed order and stop at the first match, so an action
                // implementing more than one of these interfaces is handled only as the earliest
                // one.
                if (action is ISwitchBitFuncModel) {
                    var bitFun = action as ISwitchBitFuncModel;
                    addresses.AddRange(new BitFunAddressProvider(bitFun).GetAddresses());
                } else if (action is ISwitchWordFuncModel) {
                    var wordFun = action as ISwitchWordFuncModel;
                    addresses.AddRange(new WordFuncAddressProvider(wordFun).GetAddresses());
                } else if (action is ISwitchDataTransferModel) {
                    var dataTransfer = action as ISwitchDataTransferModel;
                    addresses.AddRange(new DataTransferAddressProvider(dataTransfer).GetAddresses());
                } else if (action is ISwitchFormulaTransferModel) {
                    var formulaTransfer = action as ISwitchFormulaTransferModel;
                    addresses.AddRange(new FormulaTransferAddressProvider(formulaTransfer).GetAddresses());
                }
            }
            return addresses;
        }

        /// <summary>
        /// Builds the same per-kind dispatch as GetAddresses but passes each sub-provider a
        /// location and the caller's filter, so results carry where in the model they were found.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter) {
            var addresses = new List<AddressSearchResult>();
            var actionLocation = parentLocation.AppendNew(SwitchPropertyLocationTable.ActionList);
            // The list is materialised once so IndexOf can give each action its position, which
            // becomes part of its location.
            var actionList = _model.ActionList.ToList();
            foreach (var action in actionList) {
                // For example, the third action, a word function, is searched under parent, then
                // ActionList, then index 2, then Word.
                var location = actionLocation.AppendNew(SwitchPropertyLocationTable.GetIndexLocationFrame(actionList.IndexOf(action)));
                if (action is ISwitchBitFuncModel) {
                    var bitFun = action as ISwitchBitFuncModel;
                    addresses.AddRange(new BitFunAddressProvider(bitFun).FindAddresses(location.AppendNew(SwitchPropertyLocationTable.ActionListLocationTable.Bit),filter));
                } else if (action is ISwitchWordFuncModel) {
                    var wordFun = action as ISwitchWordFuncModel;
                    addresses.AddRange(new WordFuncAddressProvider(wordFun).FindAddresses(location.AppendNew(SwitchPropertyLocationTable.ActionListLocationTable.Word), filter));
                } else if (action is ISwitchDataTransferModel) {
                    var dataTransfer = action as ISwitchDataTransferModel;
                    addresses.AddRange(new DataTransferAddressProvider(dataTransfer).FindAddresses(location.AppendNew(SwitchPropertyLocationTable.ActionListLocationTable.DataTransfer), filter));
                } else if (action is ISwitchFormulaTransferModel) {
                    var formulaTransfer = action as ISwitchFormulaTransferModel;
                    addresses.AddRange(new FormulaTransferAddressProvider(formulaTransfer).FindAddresses(location.AppendNew(SwitchPropertyLocationTable.ActionListLocationTable.FormulaTransfer), filter));
                }
            }
            return addresses;
        }

        /// <summary>
        /// Finds the writable address at the located spot through the location manager and lets the
        /// options object produce the replacement address.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, FenviDor.Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
        {
            return options.Replace(new SwitchPropertyLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
