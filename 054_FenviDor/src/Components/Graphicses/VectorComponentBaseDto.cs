using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 矢量构建基类。
    /// </summary>
    [DataContract(Name = "VectorComponentBase", Namespace = DataContractConstants.Namespace)]
    [KnownType(typeof(ArcInfoDto))]
    [KnownType(typeof(LineInfoDto))]
    [KnownType(typeof(PolygonInfoDto))]
    [KnownType(typeof(PolyLineInfoDto))]
    [KnownType(typeof(RectangleInfoDto))]
    [KnownType(typeof(SectorInfoDto))]
    [KnownType(typeof(EllipseInfoDto))]
    [KnownType(typeof(StaticPictureInfoDto))]
    [KnownType(typeof(SectorRingInfoDto))]
    public abstract class VectorComponentBaseDto : ComponentBaseDto
    {
        /// <summary>
        /// 是否是组件库起关联。
        /// </summary>
        [DataMember(Name = "IsGraphLibraryComponent", EmitDefaultValue = false)]
        public bool IsGraphLibraryComponent { get; set; }

    }
}
