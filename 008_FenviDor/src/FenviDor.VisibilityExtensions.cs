/*
 * Builds a VisibilityData from a GraphicsVisibilityModel. Each access check the model enables sets
 * a flag bit and its limit. For logic control, a condition is evaluated from the model's condition
 * collection, with the four caller arguments passed through unchanged.
 */
using FenviDor.Hmi.Models.Components;

internal static class VisibilityBuilder
{
    public static VisibilityData BuildVisibility(this object model, object argument1, object argument2, object argument3, object argument4)
    {
        var o = new VisibilityData();
        if (ReadIsControlUserLevel(model))
        {
            o.Flags |= 256;
            // Convert.ToUInt16 throws OverflowException for a level below 0 or above 65535.
            o.MinLevel = ConvertToUShortLevel(ReadMinEnableLevel(model));
        }
        if (ReadIsControlUserPermission(model))
        {
            o.Flags |= 512;
            // SelectedPermission is one-based: 1 sets bit 0, giving mask 1, and 3 sets 1u << 2,
            // giving 4. The |= keeps any bits already in the mask.
            o.PermissionMask |= 1u << (ReadSelectedPermission(model) - 1);
        }
        if (ReadIsControlLogic(model))
        {
            o.Condition = ConditionEvaluator.Evaluate(((GraphicsVisibilityModel)model).ConditionCollection, argument1, argument2, argument3, argument4);
        }
        return o;
    }

    internal static bool ReadIsControlUserLevel(object model)
    {
        return ((GraphicsVisibilityModel)model).IsControlUserLevel;
    }

    internal static int ReadMinEnableLevel(object model)
    {
        return ((GraphicsVisibilityModel)model).MinEnableLevel;
    }

    internal static ushort ConvertToUShortLevel(int level)
    {
        return System.Convert.ToUInt16(level);
    }

    internal static bool ReadIsControlUserPermission(object model)
    {
        return ((GraphicsVisibilityModel)model).IsControlUserPermission;
    }

    internal static int ReadSelectedPermission(object model)
    {
        return ((GraphicsVisibilityModel)model).SelectedPermission;
    }

    internal static bool ReadIsControlLogic(object model)
    {
        return ((GraphicsVisibilityModel)model).IsControlLogic;
    }
}
