using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 円弧グラフィックスの基本情報
    /// Normal info about the Arc graphics.
    /// </summary>
    [DataContract(Name = "ArcNormalInfo", Namespace = DataContractConstants.Namespace)]
    public class ArcNormalInfoDto : INormalInfo
    {
        /// <summary>
        /// 線のスタイル
        /// Border style.
        /// </summary>
        [DataMember(Name = "BorderStyle", EmitDefaultValue = false)]
        public GraphicsDashStyleDto BorderStyle { get; set; }

        /// <summary>
        /// 角度
        /// Angle info.
        /// </summary>
        [DataMember(Name = "Angle", EmitDefaultValue = false)]
        public GraphicsAngleDto Angle { get; set; }

        /// <summary>
        /// 回転
        /// Rotate info.
        /// </summary>
        [DataMember(Name = "Rotate", EmitDefaultValue = false)]
        public GraphicsRotateDto Rotate { get; set; }
        
        /// <summary>
        /// グラフィックスの座標情報
        /// Arc graphics Position info .
        /// </summary>
        [DataMember(Name = "Position", EmitDefaultValue = false)]
        public GraphicsPositionDto Position { get; set; }

        /// <summary>
        /// Exposes the stored position through the shared interface; returns null if the position
        /// was not saved.
        /// </summary>
        IPosition INormalInfo.Position
        {
            get { return Position; }
        }

        IRotate INormalInfo.Rotate
        {
            // Returns null when no rotation was loaded, since a null member is not written.
            get { return Rotate; }
        }
    }
}
