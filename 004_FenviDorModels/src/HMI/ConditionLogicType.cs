/*
 * An AND (0) and OR (0 and 1) enum whose conversions go through ConditionLogicTypeConverter.
 */
using System.ComponentModel;

namespace FenviDor.Models.HMI
{
    [TypeConverter(typeof(ConditionLogicTypeConverter))]
    public enum ConditionLogicType
    {
        AND = 0,
        OR = 1,
    }
}
