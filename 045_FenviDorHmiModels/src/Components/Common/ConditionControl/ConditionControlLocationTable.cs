/*
 * Names fixed location frames for the condition-related parts of a model, each identified by a
 * constant string.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{

    public static class ConditionControlLocationTable
    {


        /// <summary>
        /// Each property builds a new frame on every read instead of returning a shared instance.
        /// </summary>
        public static IdentityLocationFrame UserLevelCondition => new IdentityLocationFrame("UserLevelCondition");


        public static IdentityLocationFrame UserPermissionCondition => new IdentityLocationFrame("UserPermissionCondition");


        public static IdentityLocationFrame LogicCondition => new IdentityLocationFrame("LogicCondition");


        public static IdentityLocationFrame BitConditionAddress => new IdentityLocationFrame("BitConditionAddress");


        public static IdentityLocationFrame WordConditionAddress => new IdentityLocationFrame("WordConditionAddress");


        public static IdentityLocationFrame WordCondition => new IdentityLocationFrame("WordCondition");

    }
}
