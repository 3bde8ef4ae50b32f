/*
 * Holds the data sample configuration as an XML file model: the full list of data sample entries,
 * which is omitted on write when null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;

namespace FenviDor.HMI
{
    /// <summary>
    /// 数据采集配置
    /// </summary>
    [DataContract(Name = "DataSampleConfigInfo", Namespace = DataContractConstants.Namespace)]
    public class DataSampleConfigInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = "DataSampleInfos", EmitDefaultValue = false)]
        public List<DataSampleInfoDto> DataSampleInfos { get; set; }
    }
}
