using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun
{
    /// <summary>
    /// The addresses a word-function action of a switch uses, under the frames of
    /// <see cref="SwitchWordFuncLocationTable"/>: only those its function type shows, as
    /// <see cref="SwitchWordFuncLocationManager"/> resolves them back.
    /// </summary>
    public class WordFuncAddressProvider : AddressProvider
    {
        private readonly ISwitchWordFuncModel _model;

        public WordFuncAddressProvider([NotNull] ISwitchWordFuncModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));
            _model = model;
        }

        private bool IsStep => _model.FuncType == SwitchWordFuncType.Add || _model.FuncType == SwitchWordFuncType.Subtract;

        private bool IsIncrease => _model.FuncType == SwitchWordFuncType.Increase || _model.FuncType == SwitchWordFuncType.Decrease;

        /// <summary>The data settings in use, each with its frame.</summary>
        private IEnumerable<Tuple<IDataModel, IdentityLocationFrame>> Data()
        {
            if (IsStep || (IsIncrease && (_model.LoopIsEnabled || _model.ReverseIsEnabled)))
                yield return Tuple.Create(_model.LowerLimit, SwitchWordFuncLocationTable.LowerLimit);
            if (IsIncrease || (IsStep && (_model.LoopIsEnabled || _model.ReverseIsEnabled)))
                yield return Tuple.Create(_model.UpperLimit, SwitchWordFuncLocationTable.UpperLimit);
            if (IsStep || IsIncrease)
                yield return Tuple.Create(_model.AddSubtract, SwitchWordFuncLocationTable.AddSubtract);
            if (_model.FuncType == SwitchWordFuncType.Constant)
                yield return Tuple.Create(_model.ConstantValue, SwitchWordFuncLocationTable.ConstantValue);
        }

        /// <summary>The addresses in use, each with its frame; the written address comes last.</summary>
        private IEnumerable<Tuple<IWritableAddress, IdentityLocationFrame>> Addresses()
        {
            if (_model.FuncType == SwitchWordFuncType.ASCII && _model.ASCIIValueType == SwitchFuncValueType.Variable)
                yield return Tuple.Create(_model.ASCIIVariable, SwitchWordFuncLocationTable.ASCIIValueAddress);
            if (_model.FuncType == SwitchWordFuncType.Logic && _model.LogicMode != SwitchLogicMode.NOT && _model.LogicValueType == SwitchFuncValueType.Variable)
                yield return Tuple.Create(_model.LogicVariable, SwitchWordFuncLocationTable.LogicValueAddress);
            yield return Tuple.Create(_model.Address, SwitchWordFuncLocationTable.Address);
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();
            foreach (var data in Data())
                result.AddRange(new DataAddressProvider(data.Item1).GetAddresses());
            result.AddRange(Addresses().Select(a => a.Item1));
            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            foreach (var data in Data())
                result.AddRange(new DataAddressProvider(data.Item1).FindAddresses(parentLocation.AppendNew(data.Item2), filter));
            foreach (var address in Addresses())
                result.AddRange(AddressUtils.FindAddress(address.Item1, parentLocation.AppendNew(address.Item2), filter));
            return result;
        }

        protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            return options.Replace(new SwitchWordFuncLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
