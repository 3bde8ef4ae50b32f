/*
 * Serializable window background holding a fill mode, background and foreground colour names, a
 * texture string, an embedded image or image id with its source type and description, an auto-fit
 * flag, gradient settings, an opacity and a status id. Default builds a starting instance with a
 * solid fill, a white background, a black foreground, the BackgroundEnds gradient mode and
 * auto-fit on. Every other member keeps its type default.
 */
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI.Window
{
    [DataContract(Name = "HMIWindowBackground", Namespace = "http://schemas.vendor.example/fs/model/1")]
    // ReSharper disable once InconsistentNaming
    public class HMIWindowBackgroundDto
    {
        [DataMember(Name = Name.HMIWindowBackground.BackgroundFillMode, EmitDefaultValue = false)]
        public BackgroundFillTypeDto BackgroundFillMode { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.BackgroundColor, EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.ForegroundColor, EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.Texture, EmitDefaultValue = false)]
        public string Texture { get; set; }

        /// <summary>
        /// Non-null image bytes are written inline, and DataContractSerializer encodes a byte array
        /// as base64 text.
        /// </summary>
        [DataMember(Name = Name.HMIWindowBackground.Image, EmitDefaultValue = false)]
        public byte[] Image { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.ImageId, EmitDefaultValue = false)]
        public System.Guid ImageId { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.ImageSourceType, EmitDefaultValue = false)]
        public ImageSourceTypeDto ImageSourceType { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.ImageDescription, EmitDefaultValue = false)]
        public string ImageDescription { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.IsAutoFit, EmitDefaultValue = false)]
        public bool IsAutoFit { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.GradientOrientation, EmitDefaultValue = false)]
        public GradientOrientationTypeDto GradientOrientation { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.GradientMode, EmitDefaultValue = false)]
        public GradientTypeDto GradientMode { get; set; }

        /// <summary>
        /// Opacity 0 is omitted, so unset and 0 read back the same. No range is checked here.
        /// </summary>
        [DataMember(Name = Name.HMIWindowBackground.Opacity, EmitDefaultValue = false)]
        public int Opacity { get; set; }

        [DataMember(Name = Name.HMIWindowBackground.StatusId, EmitDefaultValue = false,Order = 1)]
        public int StatusId { get; set; }

        /// <summary>
        /// Always returns a new instance. Colours are stored as names, not numeric values. ImageId
        /// stays Guid.Empty, and Opacity and StatusId stay 0, so those are omitted when written.
        /// IsAutoFit true differs from the default and is written.
        /// </summary>
        [NotNull]
        public static HMIWindowBackgroundDto Default()
        {
            return new HMIWindowBackgroundDto
            {
                BackgroundFillMode = BackgroundFillTypeDto.SolidColor, BackgroundColor = "White",
                ForegroundColor = "Black", GradientMode = GradientTypeDto.BackgroundEnds, IsAutoFit= true
            };
        }
    }
}
