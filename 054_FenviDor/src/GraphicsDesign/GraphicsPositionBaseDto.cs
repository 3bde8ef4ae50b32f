/*
 * Serialized position, size, size limits and lock flag of a graphic. GroupGraphicAdapter reads and
 * writes X, Y, Width and Height here through its GraphicsPosition. Zeros and false are not
 * written, so a stored origin position or an unlocked state comes back from the defaults.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicAdapters;

namespace FenviDor.GraphicsDesign
{
    [DataContract(Name = "GraphicsPositionBase", Namespace = "http://schemas.vendor.example/fs/model/1")]
    [KnownType(typeof(GraphicsPositionDto))]
    public abstract class GraphicsPositionBaseDto : IPosition
    {
        [DataMember(Name = "X", EmitDefaultValue = false)]
        public double X { get; set; }

        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public double Y { get; set; }

        [DataMember(Name = "Width", EmitDefaultValue = false)]
        public double Width { get; set; }

        [DataMember(Name = "Height", EmitDefaultValue = false)]
        public double Height { get; set; }

        [DataMember(Name = "MinWidth", EmitDefaultValue = false)]
        public double MinWidth { get; set; }

        [DataMember(Name = "MinHeight", EmitDefaultValue = false)]
        public double MinHeight { get; set; }

        [DataMember(Name = "MaxWidth", EmitDefaultValue = false)]
        public double MaxWidth { get; set; }

        [DataMember(Name = "MaxHeight", EmitDefaultValue = false)]
        public double MaxHeight { get; set; }

        [DataMember(Name = "IsLocked", EmitDefaultValue = false)]
        public bool IsLocked { get; set; }

        /// <summary>
        /// Sets the minimums to 1 and the maximums to positive infinity. The serializer runs no
        /// constructor, so these values apply only where this method is called, and a limit missing
        /// from stored data reads back as 0.
        /// </summary>
        protected void InitDefault()
        {
            MinWidth = 1;
            MinHeight = 1;
            MaxWidth = double.PositiveInfinity;
            MaxHeight = double.PositiveInfinity;
        }
    }
}
