namespace FenviDor.Hmi
{
    using System;

    using FenviDor.Models.HMI;

    /// <summary>
    /// Round-trips AND and OR only; RelationshipType, not this one, carries None.
    /// </summary>
    public static class LogicTypeExtension
    {
        public static LogicTypeDto ToDto(this LogicType switchType)
        {
            switch (switchType) {
                case LogicType.AND:
                    return LogicTypeDto.AND;

                case LogicType.OR:
                    return LogicTypeDto.OR;

                default:
                    // Thrown as InvalidCastException, not ArgumentException; callers catching by
                    // type must expect this.
                    throw new InvalidCastException("unknown type:" + switchType.GetType() + "." + switchType.ToString());
            }
        }

        public static LogicType FromDto(this LogicTypeDto switchTypeDto)
        {
            switch (switchTypeDto) {
                case LogicTypeDto.AND:
                    return LogicType.AND;

                case LogicTypeDto.OR:
                    return LogicType.OR;

                default:
                    throw new InvalidCastException("unknown type:" + switchTypeDto.GetType() + "." + switchTypeDto.ToString());
            }
        }
    }
}
