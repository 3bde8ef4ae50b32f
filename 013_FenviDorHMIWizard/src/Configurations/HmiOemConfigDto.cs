using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    ///     表示HMI OEM配置的传输对象
    /// </summary>
    [DataContract(Name = "HmiOemConfig", Namespace = "http://schemas.vendor.example/studio/hmiconfig/oem")]
    public class HmiOemConfigDto
    {
        /// <summary>
        ///     过滤规则
        /// </summary>
        [DataMember(Name = "FilterStrategy", EmitDefaultValue = false)]
        public HmiDeviceFilterStrategyDto FilterStrategy { get; set; }

        /// <summary>
        ///     白名单，当 <see cref="FilterStrategy" /> = <see cref="HmiDeviceFilterStrategy.White" /> 时才启用
        /// </summary>
        [DataMember(Name = "WhiteIds", EmitDefaultValue = false)]
        public List<int> WhiteIds { get; set; }

        /// <summary>
        ///     下载HMI并计算工程编译的工程类型Name的映射列表
        /// </summary>
        [DataMember(Name = "NameMappings", EmitDefaultValue = false)]
        public Dictionary<int, string> NameMappings { get; set; }

        /// <summary>
        ///     启用了M连接后的Description的替换列表
        /// </summary>
        [DataMember(Name = "DescriptionMappings", EmitDefaultValue = false)]
        public Dictionary<int, string> DescriptionMappings { get; set; }

        /// <summary>
        ///     切换了机种后，就不允许与其它机种通讯。
        /// </summary>
        [DataMember(Name = "IsMutualIncompatible", EmitDefaultValue = false)]
        public bool IsMutualIncompatible { get; set; }

        /// <summary>
        ///     是否支持云端下载
        /// </summary>
        [DataMember(Name = "IsSupportCloudDownload", EmitDefaultValue = false)]
        public bool IsSupportCloudDownload { get; set; }

        /// <summary>
        ///     支持的OEM
        /// </summary>
        [DataMember(Name = "SupportOEMID", EmitDefaultValue = false)]
        public string SupportOEMID { get; set; }

        /// <summary>
        ///     是否隐藏定时下载
        /// </summary>
        [DataMember(Name = "IsHideAutoUpdate", EmitDefaultValue = false)]
        public bool IsHideAutoUpdate { get; set; }

        /// <summary>
        ///     是否隐藏帮助
        /// </summary>
        [DataMember(Name = "IsHideHelp", EmitDefaultValue = false)]
        public bool IsHideHelp { get; set; }
    }
}
