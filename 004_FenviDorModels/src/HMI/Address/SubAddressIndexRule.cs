/*
 * Keeps a sub-address index within the register's SubIndexMin to SubIndexMax range. The target
 * must implement IHasRegister. The check is skipped for a missing register, a register without a
 * sub index, or an index type of NumberType.Constant.
 */
using System;
using System.Collections.Generic;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Models.HMI.Address
{
    /// <summary>
    /// 子地址索引规则
    /// </summary>
    public class SubAddressIndexRule : CommonBusinessRule
    {
        private readonly IPropertyInfo _subAddressIndexTypeProperty;

        /// <summary>
        /// Both the index and its type are registered as inputs, because Execute reads each of them
        /// from InputPropertyValues.
        /// </summary>
        public SubAddressIndexRule(IPropertyInfo subAddressIndexProperty, IPropertyInfo subAddressIndexTypeProperty)
            : base(subAddressIndexProperty)
        {
            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo>();
            }
            _subAddressIndexTypeProperty = subAddressIndexTypeProperty;
            InputProperties.Add(subAddressIndexProperty);
            InputProperties.Add(_subAddressIndexTypeProperty);
        }

        protected override void Execute(RuleContext context)
        {
            var target = context.Target as IHasRegister;
            if (target == null)
            {
                throw new InvalidOperationException($"The target must implement {typeof(IHasRegister)}");
            }
            var register = target.GetRegister();
            // A null register or one with HasSubIndex false has nothing to validate, so no result
            // is added.
            if (register == null || register.HasSubIndex == false)
            {
                return;
            }

            var subAddressIndex = (uint)context.InputPropertyValues[PrimaryProperty];
            var subAddressIndexType = (NumberType)context.InputPropertyValues[_subAddressIndexTypeProperty];

            // 如果是数字型，不需要校验子地址索引量
            if (subAddressIndexType == NumberType.Constant)
            {
                return;
            }
            // The range is inclusive. With SubIndexMin 0 and SubIndexMax 15, a value of 15 passes
            // and 16 gets the 0-to-15 message.
            if (subAddressIndex < register.SubIndexMin || subAddressIndex > register.SubIndexMax)
            {
                context.AddErrorResult(AddressChecker.GetInvalidSubAddressIndexMessage(register.SubIndexMin, register.SubIndexMax));
            }
        }
    }
}
