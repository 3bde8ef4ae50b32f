/*
 * Holds a table's layout and look: position, background, outline and split-line dash style, colour
 * and size, row and column counts with equal-size and split-line flags, selection settings, a unit
 * address, and custom row heights and column widths kept as strings. Colours are strings too, and
 * nothing here checks their format.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "TableNormalInfo", Namespace = DataContractConstants.Namespace)]
    public class TableNormalInfoDto
    {
        [DataMember(Name = "Position", EmitDefaultValue = false)]
        public GraphicsPositionDto Position { get; set; }

        [DataMember(Name = "BackgroundColor", EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMember(Name = "OutlineBorderDashStyle", EmitDefaultValue = false)]
        public DashStyleTypeDto OutlineBorderDashStyle { get; set; }

        [DataMember(Name = "OutlineBorderColor", EmitDefaultValue = false)]
        public string OutlineBorderColor { get; set; }

        [DataMember(Name = "OutlineBorderSize", EmitDefaultValue = false)]
        public double OutlineBorderSize { get; set; }

        [DataMember(Name = "SplitlineDashStyle", EmitDefaultValue = false)]
        public DashStyleTypeDto SplitlineDashStyle { get; set; }

        [DataMember(Name = "SplitlineColor", EmitDefaultValue = false)]
        public string SplitlineColor { get; set; }

        [DataMember(Name = "SplitlineSize", EmitDefaultValue = false)]
        public double SplitlineSize { get; set; }

        /// <summary>
        /// RowCount and ColumnCount of 0 are not written and read back as 0, the same as an absent
        /// value, so a zero-row table and an unset one look alike in data.
        /// </summary>
        [DataMember(Name = "RowCount", EmitDefaultValue = false)]
        public int RowCount { get; set; }

        /// <summary>
        /// EquleHeight and EquleWidth are stored under those exact names; changing the Name strings
        /// would leave values in saved data unread.
        /// </summary>
        [DataMember(Name = "EquleHeight", EmitDefaultValue = false)]
        public bool EquleHeight { get; set; }

        [DataMember(Name = "HorizontalSplitLine", EmitDefaultValue = false)]
        public bool HorizontalSplitLine { get; set; }

        [DataMember(Name = "ColumnCount", EmitDefaultValue = false)]
        public int ColumnCount { get; set; }

        [DataMember(Name = "EquleWidth", EmitDefaultValue = false)]
        public bool EquleWidth { get; set; }

        [DataMember(Name = "VerticalSplitLine", EmitDefaultValue = false)]
        public bool VerticalSplitLine { get; set; }

        [DataMember(Name = "CanSelected", EmitDefaultValue = false)]
        public bool CanSelected { get; set; }

        [DataMember(Name = "TableSelectedType", EmitDefaultValue = false)]
        public TableSelectedTypeDto TableSelectedType { get; set; }

        [DataMember(Name = "SelectedColor", EmitDefaultValue = false)]
        public string SelectedColor { get; set; }

        [DataMember(Name="UnitAddressInfo", EmitDefaultValue = false)]
        public AddressInfoDto UnitAddressInfo { get; set; }

        /// <summary>
        /// The text format of CustomRowHeights and CustomColumnWidths is set by whatever code
        /// writes them; a null string is omitted.
        /// </summary>
        [DataMember(Name="CustomRowHeights", EmitDefaultValue = false)]
        public string CustomRowHeights { get; set; }

        [DataMember(Name = "CustomColumnWidths", EmitDefaultValue = false)]
        public string CustomColumnWidths { get; set; }
    }
}
