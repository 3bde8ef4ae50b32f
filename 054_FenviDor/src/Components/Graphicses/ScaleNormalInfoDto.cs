/*
 * Describes a scale: its kind, line style, position and angle, main and optional sub tick
 * settings, axis and flag switches, number formatting and font. It also holds lower and upper
 * bounds, each either a constant or an address. Both bound sources are stored side by side, and
 * nothing here enforces the choice made by MaxValueType or MinValueType.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    using System;

    [ DataContract(Name = "ScaleNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class ScaleNormalInfoDto
    {
        [ DataMember(Name = "ScaleType", EmitDefaultValue = false) ]
        public ScaleTypeDto ScaleType { get; set; }

        [ DataMember(Name = "LineStyle", EmitDefaultValue = false) ]
        public ScaleGraphicsDashStyleDto LineStyle { get; set; }

        [ DataMember(Name = "Position", EmitDefaultValue = false) ]
        public GraphicsPositionDto Position { get; set; }

        [ DataMember(Name = "GraphicsAngle", EmitDefaultValue = false) ]
        public GraphicsAngleDto GraphicsAngle { get; set; }

        /// <summary>
        /// Tick counts are ints and tick lengths are doubles; with EmitDefaultValue false a count
        /// or length of 0 is omitted on write and reads back as 0.
        /// </summary>
        [ DataMember(Name = "MainScaleBisection", EmitDefaultValue = false) ]
        public int MainScaleBisection { get; set; }

        [ DataMember(Name = "MainScaleLength", EmitDefaultValue = false) ]
        public double MainScaleLength { get; set; }

        [ DataMember(Name = "IsUseSubScale", EmitDefaultValue = false) ]
        public bool IsUseSubScale { get; set; }

        /// <summary>
        /// SubScaleBitsection is the stored element name; correcting its spelling in Name would
        /// stop existing data from filling this property.
        /// </summary>
        [ DataMember(Name = "SubScaleBitsection", EmitDefaultValue = false) ]
        public int SubScaleBitsection { get; set; }

        [ DataMember(Name = "SubScaleLength", EmitDefaultValue = false) ]
        public double SubScaleLength { get; set; }

        [ DataMember(Name = "ScalePositionType", EmitDefaultValue = false) ]
        public ScalePositionTypeDto ScalePositionType { get; set; }

        [ DataMember(Name = "IsUseAxis", EmitDefaultValue = false) ]
        public bool IsUseAxis { get; set; }

        [ DataMember(Name = "IsUseFlag", EmitDefaultValue = false) ]
        public bool IsUseFlag { get; set; }

        /// <summary>
        /// Interge and Decimal are plain ints with no range check here, and a 0 in either is
        /// dropped on write.
        /// </summary>
        [ DataMember(Name = "Interge", EmitDefaultValue = false) ]
        public int Interge { get; set; }

        [ DataMember(Name = "Decimal", EmitDefaultValue = false) ]
        public int Decimal { get; set; }

        [ DataMember(Name = "FontInfo", EmitDefaultValue = false) ]
        public FontInfoDto FontInfo { get; set; }

        [ DataMember(Name = "MaxValueType", EmitDefaultValue = false) ]
        public ScaleValueTypeDto MaxValueType { get; set; }

        /// <summary>
        /// A constant bound is an int, so a scale from 0 to 100 stores MinConstantValue 0, which is
        /// omitted on write and still reads back as 0.
        /// </summary>
        [ DataMember(Name = "MaxConstantValue", EmitDefaultValue = false) ]
        public int MaxConstantValue { get; set; }

        [ DataMember(Name = "MaxVariablesValue", EmitDefaultValue = false) ]
        public AddressInfoDto MaxVariablesValue { get; set; }

        [ DataMember(Name = "MinValueType", EmitDefaultValue = false) ]
        public ScaleValueTypeDto MinValueType { get; set; }

        [ DataMember(Name = "MinConstantValue", EmitDefaultValue = false) ]
        public int MinConstantValue { get; set; }

        [ DataMember(Name = "MinVariablesValue", EmitDefaultValue = false) ]
        public AddressInfoDto MinVariablesValue { get; set; }

        /// <summary>
        /// IsReverse false is omitted, so only true ever appears in the serialized output.
        /// </summary>
        [ DataMember(Name = "IsReverse", EmitDefaultValue = false) ]
        public bool IsReverse { get; set; }
    }
}
