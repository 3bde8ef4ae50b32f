/*
 * Validates a data-transfer switch action against a rule context. It first has every address from
 * DataTransferSwitchActionAddressProvider check itself at its own location, then applies an
 * even-count rule and a range rule to a constant transfer capacity, and reports both at the
 * TransferCount frame.
 */
using System;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions
{
    /// <summary>
    /// 数据传送开关动作的检查器
    /// </summary>
    public class DataTransferSwitchActionChecker : IChecker
    {
        private readonly IDataTransferSwitchActionData _model;

        /// <summary>
        /// 实例化一个数据传送开关动作的检查器
        /// </summary>
        /// <param name="model">开关动作</param>
        public DataTransferSwitchActionChecker([NotNull] IDataTransferSwitchActionData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="ruleContext">规则上下文</param>
        /// <param name="parentLocation">父位置</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Each result pairs an address with the location built under parentLocation, so
            // address errors point at the capacity, source or target frame and not at the action
            // as a whole.
            foreach (var addressSearchResult in new DataTransferSwitchActionAddressProvider(_model).GetAddresses(parentLocation))
            {
                addressSearchResult.Address.Check(ruleContext, addressSearchResult.Location, false);
            }

            // The even rule applies only to word transfer with a transport type other than Int
            // and a constant count; for example a count of 5 is flagged, 6 is not.
            if (_model.TransferDataType == SwitchDataTransferDataType.Word
                && _model.IsUseTransportDatatype
                && _model.TransportDataType != TransferDataType.Int
                && _model.TransferCapacity.VariableType == VariableType.Constant
                && Convert.ToInt32(_model.TransferCapacity.Constant) % 2 != 0)
            {
                //数据传送数必须是偶数
                ruleContext.AddErrorResult(StringParser.Parse("${res:DataTransmission_Error}"), parentLocation.AppendNew(SwitchSettingsLocationTable.TransferCount));
            }

            // The range check is independent of the even rule, so one constant can raise both
            // errors; for example 30001 under word transfer with a non-Int transport type is odd
            // and above 30000.
            if (_model.TransferCapacity.VariableType == VariableType.Constant)
            {
                //当传送容量为常量时，数据传送数超出范围
                if (Convert.ToInt32(_model.TransferCapacity.Constant) < 1 || Convert.ToInt32(_model.TransferCapacity.Constant) > 30000)
                {
                    // A constant of 0 or 30001 fails here and 1 or 30000 passes. The error sits at
                    // the TransferCount frame, which the location manager accepts as a complete
                    // path.
                    ruleContext.AddErrorResult(StringParser.Parse("${res:DataTransmissionOutOfRange}"), parentLocation.AppendNew(SwitchSettingsLocationTable.TransferCount));
                }
            }
        }
    }
}
