namespace ServiceLocation
{
    using System;

    /// <summary>
    /// Resolves a metadata token in this assembly's own module. ServiceLocator's map keys are tokens written against
    /// another build of the assembly; in this build they name whatever this module holds at those rows.
    /// </summary>
    internal static class MetadataResolver
    {
        internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
        {
            return typeof(MetadataResolver).Module.ResolveType(token).TypeHandle;
        }
    }
}
