/*
 * Chooses the computation applied to a numeric value: RatioTransformation, Zoom, LogicOperation,
 * Displacement or SubMacro. Each is saved by its name, and RatioTransformation is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "NumericalComputationType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum NumericalComputationTypeDto
    {
        [EnumMember(Value = "RatioTransformation")]
        RatioTransformation,
        [EnumMember(Value = "Zoom")]
        Zoom,
        [EnumMember(Value = "LogicOperation")]
        LogicOperation,
        [EnumMember(Value = "Displacement")]
        Displacement,
        [EnumMember(Value = "SubMacro")]
        SubMacro,
    }
}
