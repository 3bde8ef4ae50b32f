/*
 * Data contract wrapping a list of Ethernet service settings. With EmitDefaultValue false, a null
 * list is left out of the XML and reads back as null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// data contract. 本类型用于持久化保存，发布，转换等
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "ServiceInfo")]
    public class ServiceInfoDto
    {
        #region properties

        [DataMember(EmitDefaultValue = false)]
        public List<EthernetServiceInfoDto> EthernetServiceInfos { get; set; }

        #endregion
    }
}
