/*
 * A CSLA business rule that marks a property invalid when the AddressInfo it holds is flagged
 * IsNull or has an empty Abbreviation. The constructor registers the primary property as an input,
 * and CSLA then passes that property's value to Execute, which adds a localized error.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;


namespace FenviDor.Models.Rules
{
    /// <summary>
    /// 地址不为空的规则
    /// </summary>
    public class AddressNotNullRule : CommonBusinessRule
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        /// <param name="primaryProperty"></param>
        public AddressNotNullRule([NotNull] Csla.Core.IPropertyInfo primaryProperty)
            : base(primaryProperty)
        {
            if (primaryProperty == null)
            {
                throw new ArgumentNullException("primaryProperty");
            }
            // The list is created if the base constructor left InputProperties unset, so the Add
            // below has a target.
            if (InputProperties == null)
            {
                InputProperties = new List<Csla.Core.IPropertyInfo>();
            }
            InputProperties.Add(primaryProperty);
        }



        /// <summary>
        /// 收集监测点时如果地址为空弹出警告
        /// </summary>
        /// <param name="context">规则上下文。</param>
        protected override void Execute(RuleContext context)
        {
            // The input value is cast directly, so the primary property must hold an AddressInfo;
            // any other type throws InvalidCastException.
            var addressInfo = (AddressInfo)context.InputPropertyValues[PrimaryProperty];


            if (addressInfo.IsNull || string.IsNullOrEmpty(addressInfo.Abbreviation))
            {
                context.AddErrorResult(
                    StringParser.Parse(
                        "${res:FenviDor.HMI.PLCControlProperty.AddressWarning}"));
            }
        }
    }
}
