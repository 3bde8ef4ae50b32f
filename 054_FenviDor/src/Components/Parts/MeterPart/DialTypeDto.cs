/*
 * Chooses the dial layout of a meter: RoundHandsUp, RoundHandsDown, OnTheSemicircle,
 * LowerSemiCircle or ArcFromSet. Each is stored by its member text, and RoundHandsUp is the
 * default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.MeterPart
{
    [DataContract(Name = "DialType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum DialTypeDto
    {
        [EnumMember(Value = "RoundHandsUp")]
        RoundHandsUp,
        [EnumMember(Value = "RoundHandsDown")]
        RoundHandsDown,
        [EnumMember(Value = "OnTheSemicircle")]
        OnTheSemicircle,
        [EnumMember(Value = "LowerSemiCircle")]
        LowerSemiCircle,
        [EnumMember(Value = "ArcFromSet")]
        ArcFromSet,
    }
}
