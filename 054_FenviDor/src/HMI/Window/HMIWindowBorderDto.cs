/*
 * Serializable window border made of an int thickness and a colour name string.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI.Window
{
    [DataContract(Name = "HMIWindowBorder", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class HMIWindowBorderDto
    {
        [DataMember(Name = Name.HMIWindowBorder.BorderThickness, EmitDefaultValue = false)]
        public int BorderThickness { get; set; }

        [DataMember(Name = Name.HMIWindowBorder.BorderColor, EmitDefaultValue = false)]
        public string BorderColor { get; set; }

        /// <summary>
        /// Sets only BorderColor to Gray, so thickness stays 0 and is omitted when written.
        /// </summary>
        [NotNull]
        public static HMIWindowBorderDto Default()
        {
            return new HMIWindowBorderDto { BorderColor = "Gray" };
        }
    }
}
