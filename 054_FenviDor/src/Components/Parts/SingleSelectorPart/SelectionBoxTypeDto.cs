/*
 * Switches a selector between SingleSelection and MultiSelection, saved by those names.
 * SingleSelection is the default for an unset field.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    [DataContract(Name = "SelectionBoxType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SelectionBoxTypeDto
    {
        [EnumMember(Value = "SingleSelection")]
        SingleSelection,
        [EnumMember(Value = "MultiSelection")]
        MultiSelection,

    }
}
