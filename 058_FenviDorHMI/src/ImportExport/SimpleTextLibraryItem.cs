/*
 * Holds a text library entry's identifier, name, status and list of languages as plain settable
 * properties, with no behavior.
 */
namespace FenviDor.HMI.ImportExport
{
    using System.Collections.Generic;

    internal class SimpleTextLibraryItem
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public List<string> Languages { get; set; }
    }
}
