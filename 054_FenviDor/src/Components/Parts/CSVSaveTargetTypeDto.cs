/*
 * Targets a CSV can be saved to, serialized by EnumMember string. The set runs from storage
 * locations through to names of file formats.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// CSV保存目标类型
    /// </summary>
    [DataContract(Name = "CSVSaveTargetType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum CSVSaveTargetTypeDto
    {
        /// <summary>
        /// HMI
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "HMI")]
        HMI,
        /// <summary>
        /// SD
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SD")]
        SD,
        /// <summary>
        /// USB1
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "USB1")]
        USB1,
        /// <summary>
        /// USB2
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "USB2")]
        USB2,
        /// <summary>
        /// USB3
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "USB3")]
        USB3,
        /// <summary>
        /// None has value 5, not 0, so an unset field reads as HMI.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "None")]
        None,
        /// <summary>
        /// File has value 6 and serializes as "File".
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "File")]
        File,
        /// <summary>
        /// MemoryCardFile has value 7; its wire string matches the name.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "MemoryCardFile")]
        MemoryCardFile,
        /// <summary>
        /// USBMemoryFile has value 8.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "USBMemoryFile")]
        USBMemoryFile,
        /// <summary>
        /// Server has value 9.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Server")]
        Server,
        /// <summary>
        /// Txt, at value 10, is the first of the members named after file formats.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Txt")]
        Txt,
        /// <summary>
        /// Excel_xlsx has value 11; the underscore is kept in its EnumMember string.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Excel_xlsx")]
        Excel_xlsx,
        /// <summary>
        /// Word_docx has value 12.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Word_docx")]
        Word_docx,
        /// <summary>
        /// Word_doc is last, at 13. Inserting members above it would shift these numbers but not
        /// the serialized strings.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Word_doc")]
        Word_doc,
    }
}
