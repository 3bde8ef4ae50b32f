/*
 * Serializable scale component that pairs ScaleNormalInfoDto with display settings; like
 * PipeInfoDto it derives from ComponentBaseDto and exposes no INormalInfo.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "ScaleInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class ScaleInfoDto : ComponentBaseDto
    {
        [ DataMember(Name = "NormalInfo", EmitDefaultValue = false) ]
        public ScaleNormalInfoDto NormalInfo { get; set; }

        [ DataMember(Name = "DisplaySetting", EmitDefaultValue = false) ]
        public DisplaySettingInfoDto DisplaySetting { get; set; }
    }
}
