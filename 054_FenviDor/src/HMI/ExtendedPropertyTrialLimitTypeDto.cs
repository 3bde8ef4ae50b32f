/*
 * Trial limit kind, by date or by time, stored by EnumMember string; DateLimit is 0 and the
 * default.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "ExtendedPropertyTrialLimitType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ExtendedPropertyTrialLimitTypeDto
    {
        [EnumMember(Value = "DateLimit")] DateLimit,
        [EnumMember(Value = "TimeLimit")] TimeLimit
    }

}
