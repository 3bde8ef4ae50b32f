/*
 * Checks an object's main address against one of two limits, chosen by its device. The constructor
 * puts the main address and any supplied DeviceId, IndexStart and IndexEnd properties into
 * InputProperties, and Execute reads them back from InputPropertyValues. With no current project
 * or a null DeviceId, nothing is checked. A Guid.Empty device, a device with no PLC, or a PLC
 * outside the tag library goes to CheckMainAddressValid. A PLC in the variable tag library goes to
 * CheckTagIndexValid instead. Any other tag device gets no check.
 */
using System;
using System.Collections.Generic;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;

namespace FenviDor.Models.HMI.Address
{
    /// <summary>
    /// 主地址规则
    /// 联动检查 DeviceId IndexStart IndexEnd
    /// </summary>
    public class MainAddressRule : CommonBusinessRule
    {
        /// <summary>
        /// Holds the DeviceId property. When it is null, Execute uses Guid.Empty, so the
        /// register-range check is always the one that runs.
        /// </summary>
        private readonly IPropertyInfo _effectiveProperty;
        private readonly IPropertyInfo _indexStartProperty;
        private readonly IPropertyInfo _indexEndProperty;

        public MainAddressRule(IPropertyInfo mainAddressProperty, [CanBeNull] IPropertyInfo deviceIdProperty = null, [CanBeNull] IPropertyInfo indexStartProperty = null, [CanBeNull] IPropertyInfo indexEndProperty = null)
            : base(mainAddressProperty)
        {
            // The base may leave InputProperties unset, so a list is created before anything is
            // added to it.
            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo>();
            }
            // The primary property must also be an input, because both check methods read its
            // value from InputPropertyValues.
            InputProperties.Add(mainAddressProperty);
            _effectiveProperty = deviceIdProperty;
            _indexStartProperty = indexStartProperty;
            _indexEndProperty = indexEndProperty;
            if (deviceIdProperty != null)
            {
                InputProperties.Add(deviceIdProperty);
            }
            if (indexStartProperty != null)
            {
                InputProperties.Add(_indexStartProperty);
            }
            if (indexEndProperty != null)
            {
                InputProperties.Add(_indexEndProperty);
            }
        }

        protected override void Execute(RuleContext context)
        {
            var fs = HmiServices.ProjectService.CurrentProject?.Services;
            // A missing DeviceId property means Guid.Empty. A present property that holds null
            // ends the rule at the next check, with no error.
            var deviceId = _effectiveProperty != null ? (Guid?)context.InputPropertyValues[_effectiveProperty] : Guid.Empty;
            // Index bounds default to 0 when their properties are not supplied. With start and end
            // both 0, CheckTagIndexValid never reports an error.
            var indexStart = _indexStartProperty != null ? (int?)context.InputPropertyValues[_indexStartProperty] : 0;
            var indexEnd = _indexEndProperty != null ? (int?)context.InputPropertyValues[_indexEndProperty] : 0;
            if (fs == null || deviceId == null)
            {
                return;
            }

            var deviceIdValue = deviceId.Value;
            // 驱动参数规则
            var hasShiftAddress = fs.DeviceService.HasShiftAddress(deviceIdValue);
            // Both values are fetched before branching and are passed unchanged to every
            // CheckMainAddressValid call, including the Guid.Empty case.
            var baseAddress = fs.DeviceService.GetBaseAddressByDeviceId(deviceIdValue);
            // 先校验 DeviceId 为 ALL 时的情况
            if (deviceIdValue == Guid.Empty)
            {
                CheckMainAddressValid(context, hasShiftAddress, baseAddress);
                return;
            }

            var plcId = fs?.DeviceService.GetPLCIdByDeviceId(deviceIdValue);
            if (plcId == null)
            {
                CheckMainAddressValid(context, hasShiftAddress, baseAddress);
                return;
            }

            if (!fs.DeviceTagLibraryService.IsTagDevice(plcId.Value))
            {
                CheckMainAddressValid(context, hasShiftAddress, baseAddress);
                return;
            }

            // 变量标签规则
            if (fs.VariableTagLibraryService.IsVariableTagDevice(plcId.Value))
            {
                CheckTagIndexValid(context, indexStart.Value, indexEnd.Value);
            }
        }

        private void CheckMainAddressValid(RuleContext context, bool hasShiftAddress, int baseAddressNo)
        {
            var target = context.Target as IHasRegister;
            if (target == null)
            {
                // A target without IHasRegister is a setup error, so the rule throws instead of
                // adding a result.
                throw new InvalidOperationException($"The target must implement {typeof(IHasRegister)}");
            }
            var register = target.GetRegister();
            if (register == null)
            {
                // 没有无所谓
                return;
            }
            // Example: MinAddress 100, MaxAddress 199 and baseAddressNo 1 give shiftAddr 99. With
            // a shift, an entry of 1 maps to 100 and passes, 101 maps to 200 and fails, and the
            // message shows the range 1 to 100.
            var shiftAddr = register.MinAddress - (uint)baseAddressNo;
            var value = hasShiftAddress
                ? (uint)context.InputPropertyValues[PrimaryProperty] + shiftAddr
                : (uint)context.InputPropertyValues[PrimaryProperty];
            if (value < register.MinAddress || value > register.MaxAddress)
            {
                if (hasShiftAddress)
                {
                    context.AddErrorResult(AddressChecker.GetInvalidMainAddressMessage(register.MinAddress - shiftAddr, register.MaxAddress - shiftAddr));
                }
                else
                {
                    context.AddErrorResult(AddressChecker.GetInvalidMainAddressMessage(register.MinAddress, register.MaxAddress));
                }
            }
        }

        private void CheckTagIndexValid(RuleContext context, int start, int end)
        {
            var value = (uint)context.InputPropertyValues[PrimaryProperty];
            // The bounds are inclusive. An error is added only when start is below end, so equal
            // or reversed bounds, such as the default 0 and 0, accept any value. Example: start 0,
            // end 9 and value 10 give the 0-to-9 message.
            if (value < start || value > end)
            {
                if (start < end)
                    context.AddErrorResult(AddressChecker.GetTagIndexOutOfRangMessage(start, end));
            }
        }
    }
}
