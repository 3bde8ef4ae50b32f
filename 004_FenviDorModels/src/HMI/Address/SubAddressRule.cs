/*
 * Limits a sub-address to the range 0 through a maximum. The maximum depends on the address type,
 * the byte-reference flag and the target's register. Execute reads all three properties from
 * InputPropertyValues. It skips a missing register, or a combination that
 * AddressHelper.HasSubAddress says has no sub-address. Otherwise it compares the value with
 * AddressHelper.GetMaxSubAddress.
 */
using System;
using System.Collections.Generic;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Models.HMI.Address
{
    /// <summary>
    /// 子地址规则
    /// </summary>
    public class SubAddressRule : CommonBusinessRule
    {
        private readonly IPropertyInfo _addressTypeProperty;
        private readonly IPropertyInfo _useByteReferenceProperty;

        /// <summary>
        /// All three properties go into InputProperties, because Execute casts each one out of
        /// InputPropertyValues.
        /// </summary>
        public SubAddressRule(IPropertyInfo subAddressProperty, IPropertyInfo addressTypeProperty, IPropertyInfo useByteReferenceProperty)
            : base(subAddressProperty)
        {
            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo>();
            }
            _addressTypeProperty = addressTypeProperty;
            _useByteReferenceProperty = useByteReferenceProperty;
            InputProperties.Add(subAddressProperty);
            InputProperties.Add(addressTypeProperty);
            InputProperties.Add(useByteReferenceProperty);
        }

        protected override void Execute(RuleContext context)
        {
            var target = context.Target as IHasRegister;
            if (target == null)
            {
                throw new InvalidOperationException($"The target must implement {typeof(IHasRegister)}");
            }
            var register = target.GetRegister();
            if (register == null)
            {
                return;
            }
            // The value is unsigned, so only the upper bound needs testing; the message still
            // reports 0 as the lower end.
            var subAddress = (uint)context.InputPropertyValues[PrimaryProperty];
            var addressType = (AddressType)context.InputPropertyValues[_addressTypeProperty];
            var useByteReference = (bool)context.InputPropertyValues[_useByteReferenceProperty];
            if (!AddressHelper.HasSubAddress(register, addressType, useByteReference))
            {
                return;
            }
            // The maximum also uses the register's AddressWidth and SubAddrLen, so it changes when
            // the register does, not only when the address type or byte-reference flag changes.
            var maxSubAddr = AddressHelper.GetMaxSubAddress(addressType, useByteReference, register.AddressWidth, register.SubAddrLen);
            if (subAddress > maxSubAddr)
            {
                context.AddErrorResult(AddressChecker.GetInvalidSubAddressMessage(0, maxSubAddr));
            }
        }
    }
}
