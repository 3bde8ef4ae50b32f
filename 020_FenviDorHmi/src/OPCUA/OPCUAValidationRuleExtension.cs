/*
 * Converts the OPC UA validation rule, anonymous, account and password, or certificate, between
 * OPCUAValidationRule and OPCUAValidationRuleDto, matching members by name so numeric values need
 * not agree.
 */
using System;
using FenviDor.OPCUA;

namespace FenviDor.Hmi.OPCUA
{
    public static class OPCUAValidationRuleExtension
    {
        /// <summary>
        /// Each of the three rules maps to its same-named DTO member; FromDto is the exact inverse.
        /// </summary>
        public static OPCUAValidationRuleDto ToDto(this OPCUAValidationRule validationRule)
        {
            switch (validationRule)
            {
                case OPCUAValidationRule.Anonymous:
                    return OPCUAValidationRuleDto.Anonymous;
                case OPCUAValidationRule.AccountPassword:
                    return OPCUAValidationRuleDto.AccountPassword;
                case OPCUAValidationRule.Certificate:
                    return OPCUAValidationRuleDto.Certificate;
                default:
                    // Reached only by a value outside the three named rules; the message carries
                    // the enum type and the value.
                    throw new InvalidCastException("unknown type:" + validationRule.GetType() + "." + validationRule);
            }
        }

        public static OPCUAValidationRule FromDto(this OPCUAValidationRuleDto validationRuleDto)
        {
            switch (validationRuleDto)
            {
                case OPCUAValidationRuleDto.Anonymous:
                    return OPCUAValidationRule.Anonymous;
                case OPCUAValidationRuleDto.AccountPassword:
                    return OPCUAValidationRule.AccountPassword;
                case OPCUAValidationRuleDto.Certificate:
                    return OPCUAValidationRule.Certificate;
                default:
                    // A rule added to one enum but not given a case here fails at this line rather
                    // than mapping silently.
                    throw new InvalidCastException("unknown type:" + validationRuleDto.GetType() + "." + validationRuleDto);
            }
        }
    }
}
