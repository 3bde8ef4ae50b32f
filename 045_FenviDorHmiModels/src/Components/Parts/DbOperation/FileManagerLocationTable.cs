/*
 * Supplies the location frames that identify the file manager and its trigger and file-name
 * address fields.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DbOperation
{
    public static class FileManagerLocationTable
    {
        /// <summary>
        /// Each access builds a new frame whose identity is the property's own name.
        /// </summary>
        public static IdentityLocationFrame FileManager => new IdentityLocationFrame(nameof(FileManager));

        public static IdentityLocationFrame TriggerAddress => new IdentityLocationFrame(nameof(TriggerAddress));

        public static IdentityLocationFrame FileNameAddress => new IdentityLocationFrame(nameof(FileNameAddress));
    }
}
