/*
 * Passes all address work for a logic operator to a VariableAddressProvider built over its
 * LogicValue variable. Listing returns that variable's addresses unchanged. Search nests the
 * variable's results under a LogicValue frame appended to the parent location. Replace resolves
 * the locating context through LogicOperatorLocationManager, which expects that same LogicValue
 * frame.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic
{
    /// <summary>
    /// 数值--运算符--逻辑值地址提供器
    /// </summary>
    public class LogicOperatorAddressProvider : AddressProvider
    {
        /// <summary>
        /// Logic operator whose LogicValue supplies every address; never null after construction.
        /// </summary>
        private readonly ILogicOperator _model;
        public LogicOperatorAddressProvider(ILogicOperator model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// 获取该部件的地址
        /// </summary>
        /// <returns>返回该部件的地址</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // A new VariableAddressProvider is built on each call, so it always reflects the
            // current LogicValue.
            foreach (
                var address in
                    new VariableAddressProvider(_model.LogicValue).GetAddresses())
            yield return address;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // The LogicValue frame appended here is the one LogicOperatorLocationManager dequeues
            // when a result is later replaced.
            foreach (
                var addressSearchResult in
                    new VariableAddressProvider(_model.LogicValue).FindAddresses(
                    parentLocation.AppendNew(NumericCharNumericSetLocationTable.LogicValue), filter))
            yield return addressSearchResult;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The manager resolves the context to the writable address inside LogicValue, and
            // options.Replace acts on it.
            return options.Replace
                (new LogicOperatorLocationManager(_model)
                    .GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
