/*
 * Data contract holding only the dial-scale settings of a calendar-and-time component, nested
 * under its CalendarAndTimeDialScaleInfo element.
 */
namespace FenviDor.Components.Parts.HelpToolsPart
{
    [System.Runtime.Serialization.DataContractAttribute(Name = "CalendarAndTimeDialScaleInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class CalendarAndTimeDialScaleInfoDto
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ScalePropertyInfo")]
        public ScalePropertyInfoDto ScalePropertyInfo { get; set; }
    }
}
