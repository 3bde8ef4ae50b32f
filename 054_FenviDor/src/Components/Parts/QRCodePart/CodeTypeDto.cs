/*
 * Chooses QR code or bar code, saved as QRCode or BarCode. QRCode is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.QRCodePart
{
    [DataContract(Name = "CodeType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum CodeTypeDto
    {
        [EnumMember(Value = "QRCode")]
        QRCode,
        [EnumMember(Value = "BarCode")]
        BarCode,
    }
}
