using System;
using FenviDor.Components;

namespace FenviDor.Hmi.Components
{
    /// <summary>
    /// Converts component kinds between the editor enum and its transfer form. Both enums hold the same
    /// names in another order (PieChart stands last in the transfer form), so they pair by name.
    /// </summary>
    public static class ComponentTypeExtension
    {
        public static ComponentTypeDto ToDto(this ComponentType componentType)
        {
            ComponentTypeDto result;
            if (Enum.IsDefined(typeof(ComponentType), componentType) && Enum.TryParse(componentType.ToString(), out result))
                return result;
            throw new InvalidCastException("unknown type:" + componentType.GetType() + "." + componentType);
        }

        public static ComponentType FromDto(this ComponentTypeDto componentTypeDto)
        {
            ComponentType result;
            if (Enum.IsDefined(typeof(ComponentTypeDto), componentTypeDto) && Enum.TryParse(componentTypeDto.ToString(), out result))
                return result;
            throw new InvalidCastException("unknown type:" + componentTypeDto.GetType() + "." + componentTypeDto);
        }
    }
}
