/*
 * Selects the PAL or NTSC video system for a camera monitor. PAL is 0 and so the default, and each
 * is stored by name.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// The system format of camera monitor.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "CameraMonitoringSystemType")]
    public enum CameraMonitoringSystemTypeDto
    {
        [EnumMember(Value = "PAL")]
        PAL = 0,
        [EnumMember(Value = "NTSC")]
        NTSC = 1,
    }
}
