/*
 * Immutable record pairing a component type code and display name with the delegate that
 * constructs the component.
 */
using System;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common
{
    internal class ComponentInfo
    {
        public ComponentInfo(uint componentTypeId, string componentName, Func<StructBase> componentCreator)
        {
            ComponentName = componentName;
            // Only the creator is validated, because ComponentFactory invokes it without a null
            // check; a null name is accepted.
            if (componentCreator == null)
            {
                throw new ArgumentNullException("componentCreator");
            }
            ComponentCreator = componentCreator;
            ComponentTypeId = componentTypeId;
        }

        public uint ComponentTypeId { get; private set; }
        public string ComponentName { get; private set; }
        public Func<StructBase> ComponentCreator { get; private set; }
    }
}
