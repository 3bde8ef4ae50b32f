/*
 * Table selection mode, stored by string; SelectedRow is 0 and the default, while None sits at 6
 * and Single at 7, so a member appended would take 8.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "TableSelectedType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TableSelectedTypeDto
    {
        [EnumMember(Value = "SelectedRow")] SelectedRow,
        [EnumMember(Value = "SelectedColumn")] SelectedColumn,
        [EnumMember(Value = "SelectedUnit")] SelectedUnit,
        [EnumMember(Value = "Grid")] Grid,
        [EnumMember(Value = "Tab")] Tab,
        [EnumMember(Value = "All")] All,
        [EnumMember(Value = "None")] None,
        [EnumMember(Value = "Single")] Single
    }
}
