using FenviDor.Hmi.Address;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// ランプのアドレス値と色情報による指定数の情報
    /// Item info about lamp's address value and color.
    /// </summary>
    [DataContract(Name = "LampAddressValueColorItemInfoDto", Namespace = DataContractConstants.Namespace)]
    public class LampAddressValueColorItemInfoDto
    {
        /// <summary>
        /// 色
        /// Value const color.
        /// </summary>
        [DataMember(Name = "ValueColor", EmitDefaultValue = false)]
        public string ValueColor 
		{ 
			// Color for the lamp when the address holds AddressValue; both are strings, and null
			// is not written.
			get;
			set; 
		}

        /// <summary>
        /// アドレス値
        /// Address value.
        /// </summary>
        [DataMember(Name = "AddressValue", EmitDefaultValue = false)]
        public string AddressValue 
		{ 
			get;
			set; 
		}
    }
}
