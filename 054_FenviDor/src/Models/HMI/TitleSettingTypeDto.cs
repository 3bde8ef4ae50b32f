/*
 * Title source kinds as a data contract enum; TextLib is 0 and the default, and Label is 1.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "TitleSettingType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TitleSettingTypeDto {

        [EnumMember(Value = "TextLib")]
        TextLib,

        [EnumMember(Value = "Label")]
        Label

    }
}
