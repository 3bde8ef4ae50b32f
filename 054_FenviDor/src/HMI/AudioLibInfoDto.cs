/*
 * Holds an audio library as an XML file model: the list of audio file entries and a last-used path
 * string. A null list or path is omitted on write and stays null when read back.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;

namespace FenviDor.HMI
{
    /// <summary>
    /// 音频库。
    /// </summary>
    [DataContract(Name = "AudioLibInfo", Namespace = DataContractConstants.Namespace)]
    public class AudioLibInfoDto : XmlFileModelBaseDto
    {

        [DataMember(Name = "FileCollection", EmitDefaultValue = false)]
        public List<AudioFileInfoDto> FileCollection { get; set; }


        [DataMember(Name = "LastPath", EmitDefaultValue = false)]
        public string LastPath { get; set; }
    }
}
