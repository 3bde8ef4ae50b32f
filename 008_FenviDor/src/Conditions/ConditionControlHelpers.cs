/*
 * Turns the condition-control part of an enable-control settings object into a built CondCtrl, or
 * into null when its effective type is NonUse. Each accessor unwraps an object argument with a
 * cast, so a wrong argument type throws. The remaining five arguments pass unchanged to
 * ConditionBuilder.
 */
using App.Visibility;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;


namespace Conditions
{
    internal static class ConditionControlHelpers
    {
        public static CondCtrl ResolveConditionControl(this object a, object b, object c, object f, object g, object i)
        {
            // Any EffectiveType other than NonUse counts as active and gets its condition built.
            if (GetEffectiveType(GetConditionControl(a)) != EffectiveType.NonUse)
            {
                return (CondCtrl)InvokeCondition(GetEffectiveCondition(GetConditionControl(a)), b, c, f, g, i);
            }

            // Callers must handle null, which stands for a condition control that is switched off.
            return null;
        }

        internal static object GetConditionControl(object a)
        {
            return ((EnableControlSettingsData)a).ConditionControl;
        }

        internal static EffectiveType GetEffectiveType(object a)
        {
            return ((ConditionControlData)a).EffectiveType;
        }

        internal static object GetEffectiveCondition(object a)
        {
            return ((ConditionControlData)a).EffectiveCondition;
        }

        internal static object InvokeCondition(object a, object b, object c, object f, object g, object i)
        {
            return ConditionBuilder.BuildEffectiveCondition(a, b, c, f, g, i);
        }
    }
}
