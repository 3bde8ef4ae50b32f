namespace ServiceLocation
{
    using System;

    /// <summary>
    /// Resolves a metadata token in this assembly's own module. The one ServiceLocator map key still given as a token
    /// was written against another build of the assembly; in this build it names whatever this module holds at that row.
    /// </summary>
    internal static class MetadataResolver
    {
        internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
        {
            return typeof(MetadataResolver).Module.ResolveType(token).TypeHandle;
        }
    }
}
