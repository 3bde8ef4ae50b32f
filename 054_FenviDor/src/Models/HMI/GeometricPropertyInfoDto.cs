/*
 * Serializable description of a drawn shape: its geometry kind, outline, arrow, fill, position,
 * size, arc angles and an image string, plus flags for what the user may change and whether it is
 * locked. Every member uses EmitDefaultValue false, so zero numbers, false flags, null strings and
 * zero-valued enums are left out and come back as their defaults.
 */
using FenviDor.GraphicsDesigner.Presentation.Media;
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "GeometricPropertyInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class GeometricPropertyInfoDto
    {
        [DataMember(Name = "GeoType", EmitDefaultValue = false)]
        public GeometricTypeDto GeoType { get; set; }

        [DataMember(Name = "HasLine", EmitDefaultValue = false)]
        public bool HasLine { get; set; }

        [DataMember(Name = "LineColor", EmitDefaultValue = false)]
        public string LineColor { get; set; }

        [DataMember(Name = "CanUserChangeBordColor", EmitDefaultValue = false)]
        public bool CanUserChangeBordColor { get; set; }

        [DataMember(Name = "LightWidth", EmitDefaultValue = false)]
        public int LightWidth { get; set; }

        /// <summary>
        /// LineType uses DashStyleTypeDto and ArrorType uses ArrowStyleTypeDto. An enum at its zero
        /// value is omitted on write, just like an int of 0.
        /// </summary>
        [DataMember(Name = "LineType", EmitDefaultValue = false)]
        public DashStyleTypeDto LineType { get; set; }

        [DataMember(Name = "HasArrow", EmitDefaultValue = false)]
        public bool HasArrow { get; set; }

        [DataMember(Name = "ArrorType", EmitDefaultValue = false)]
        public ArrowStyleTypeDto ArrorType { get; set; }

        [DataMember(Name = "IsUpDegree", EmitDefaultValue = false)]
        public bool IsUpDegree { get; set; }

        [DataMember(Name = "UpDegreeSize", EmitDefaultValue = false)]
        public int UpDegreeSize { get; set; }

        [DataMember(Name = "IsFill", EmitDefaultValue = false)]
        public bool IsFill { get; set; }

        /// <summary>
        /// Colors, FillType and GradientType are plain strings, kept as given with no parsing or
        /// validation in this class.
        /// </summary>
        [DataMember(Name = "BackgroudColor", EmitDefaultValue = false)]
        public string BackgroudColor { get; set; }

        [DataMember(Name = "FrontgroudColor", EmitDefaultValue = false)]
        public string FrontgroudColor { get; set; }

        [DataMember(Name = "FillType", EmitDefaultValue = false)]
        public string FillType { get; set; }

        [DataMember(Name = "GradientType", EmitDefaultValue = false)]
        public string GradientType { get; set; }

        [DataMember(Name = "CanUserChangeFill", EmitDefaultValue = false)]
        public bool CanUserChangeFill { get; set; }

        [DataMember(Name = "IsLocked", EmitDefaultValue = false)]
        public bool IsLocked { get; set; }

        /// <summary>
        /// X, Y, Width and Height are whole numbers. A shape at X 0 and Y 0 writes neither
        /// coordinate, and reading fills both back as 0.
        /// </summary>
        [DataMember(Name = "X", EmitDefaultValue = false)]
        public int X { get; set; }

        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public int Y { get; set; }

        [DataMember(Name = "Width", EmitDefaultValue = false)]
        public int Width { get; set; }

        [DataMember(Name = "Height", EmitDefaultValue = false)]
        public int Height { get; set; }

        /// <summary>
        /// StartDegree and EndDegree are whole numbers stored as given, with no range check and no
        /// ordering between them in this class.
        /// </summary>
        [DataMember(Name = "StartDegree", EmitDefaultValue = false)]
        public int StartDegree { get; set; }

        [DataMember(Name = "EndDegree", EmitDefaultValue = false)]
        public int EndDegree { get; set; }

        [DataMember(Name = "IsFixSize", EmitDefaultValue = false)]
        public bool IsFixSize { get; set; }

        [DataMember(Name = "ImageStr", EmitDefaultValue = false)]
        public string ImageStr { get; set; }
    }
}
