/*
 * Node kinds with explicit codes 0 to 6, so reordering members keeps their numbers.
 */
namespace Client.Enumerations
{
	using System;

	public enum NodeSetDataType
	{
        Folder = 0,
        Object = 1,
        ObjectType = 2,
        Variable = 3,
        Method = 4,
        Property = 5,
        Field = 6
    }
}
