using FenviDor.Hmi.Address;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// グラフィックスの描写図形の動的詳細情報
    /// Dynamic detail information about graphics's shape.
    /// </summary>
    [DataContract(Name = "DynamicGraph", Namespace = DataContractConstants.Namespace)]
    public class DynamicGraphDto
    {
        /// <summary>
        /// 動的機能利用フラグ
        /// Use dynamic function flag.
        /// </summary>
        [DataMember(Name = "UseDynamicGraph", EmitDefaultValue = false)]
        public bool UseDynamicGraph { get; set; }

        /// <summary>
        /// 座標変更を制御するか
        /// Control position.
        /// </summary>
        [DataMember(Name = "IsControlPostion", EmitDefaultValue = false)]
        public bool IsControlPostion { get; set; }

        /// <summary>
        /// サイズ変更を制御するか
        /// Control size.
        /// </summary>
        [DataMember(Name = "IsControlSize", EmitDefaultValue = false)]
        public bool IsControlSize { get; set; }

        /// <summary>
        /// 回転状態変更を制御するか
        /// Control rotate.
        /// </summary>
        [DataMember(Name = "IsControlRotate", EmitDefaultValue = false)]
        public bool IsControlRotate { get; set; }

        /// <summary>
        /// グラフィックスコントロールのアドレス
        /// ControlAddress
        /// </summary>
        [DataMember(Name = "ControlAddress", EmitDefaultValue = false)]
        public AddressDto ControlAddress { get; set; }
    }
}
