/*
 * Serializable pipe component: NormalInfo holds the pipe drawing and flow settings and
 * DisplaySetting the display options; unlike the vector shapes here it implements no
 * IHasNormalInfo.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "PipeInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class PipeInfoDto : ComponentBaseDto
    {
        [ DataMember(Name = "NormalInfo", EmitDefaultValue = false) ]
        public PipeNormalInfoDto NormalInfo { get; set; }

        [ DataMember(Name = "DisplaySetting", EmitDefaultValue = false) ]
        public DisplaySettingInfoDto DisplaySetting { get; set; }
    }
}
