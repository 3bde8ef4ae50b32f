using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Components
{
    /// <summary>
    /// CSV表头信息
    /// </summary>
    [DataContract(Name = "CSVHeaderFormatInfoDto", Namespace = DataContractConstants.Namespace)]
    public class CustomizeHeaderInfoDto
    {
        /// <summary>
        /// 是否自定义CSV表头
        /// </summary>
        [DataMember(Name = "UseCsvCustomizeHeader", EmitDefaultValue = false)]
        public bool UseCsvCustomizeHeader { get; set; }

        /// <summary>
        /// CSV文件的列数配置
        /// </summary>
        [DataMember(Name = "CSVHeaderFormatInfos", EmitDefaultValue = false)]
        public List<CSVHeaderFormatInfoDto> CSVHeaderFormatInfos { get; set; }

        /// <summary>
        /// 版本信息
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false)]
        public int Version { get; set; }




    }
}
