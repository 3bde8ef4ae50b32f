/*
 * Holds a static picture's content and layout: position, rotation, size and alpha-colour options,
 * shadow, and the image as embedded bytes, an import path or a GraphId, with its origin kind,
 * status index and version. Position and rotation are also exposed through INormalInfo for shared
 * graphics code.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticPictureNormalInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticPictureNormalInfoDto : INormalInfo
    {
        [DataMember(Name = "Position", EmitDefaultValue = false)]
        public GraphicsPositionDto Position { get; set; }
        IPosition INormalInfo.Position
        {
            get { return Position; }
        }

        [DataMember(Name = "Rotate", EmitDefaultValue = false)]
        public GraphicsRotateDto Rotate { get; set; }
        IRotate INormalInfo.Rotate
        {
            get { return Rotate; }
        }

        [DataMember(Name = "SizeZoom", EmitDefaultValue = false)]
        public StaticPictureSizeZoomInfoDto SizeZoom { get; set; }

        [DataMember(Name = "AlphaColor", EmitDefaultValue = false)]
        public StaticPictureAlphaColorInfoDto AlphaColor { get; set; }

        [DataMember(Name = "Shadow", EmitDefaultValue = false)]
        public GraphicsShadowDto Shadow { get; set; }

        /// <summary>
        /// Marked obsolete, so new references draw a compiler warning. It is still a data member,
        /// so a true value is still written and read.
        /// </summary>
        [DataMember(Name = "IsVector", EmitDefaultValue = false)]
        [Obsolete]
        public bool IsVector { get; set; }

        [DataMember(Name = "ImageData", EmitDefaultValue = false)]
        public byte[] ImageData { get; set; }

        [DataMember(Name = "ImageImportPath", EmitDefaultValue = false)]
        public string ImageImportPath { get; set; }

        /// <summary>
        /// Guid.Empty counts as the default and is omitted, as are a StatusIndex of 0 and a Version
        /// of 0.
        /// </summary>
        [DataMember(Name = "GraphId", EmitDefaultValue = false)]
        public Guid GraphId { get; set; }

        [DataMember(Name = "StatusIndex", EmitDefaultValue = false)]
        public int StatusIndex { get; set; }

        [DataMember(Name = "PictureOrigin", EmitDefaultValue = false)]
        public PictureOriginTypeDto PictureOrigin { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
