/*
 * Chooses whether the part shows a PDF or a Graph, saved by name. PDF is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.PDFPart
{
    [DataContract(Name = "DocumentType",
Namespace = "http://schemas.designer.example/model/1")] 
    public enum DocumentTypeDto
    {
        [EnumMember(Value = "PDF")]
        PDF,
        [EnumMember(Value = "Graph")]
        Graph,

    }
}
