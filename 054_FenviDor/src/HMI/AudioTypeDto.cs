/*
 * Sound source choice, Buzzer or SelectAudio; Buzzer is value 0 and the default, each stored by
 * name.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "AudioType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum AudioTypeDto
    {
        [EnumMember(Value = "Buzzer")] Buzzer,
        [EnumMember(Value = "SelectAudio")] SelectAudio
    }
}
