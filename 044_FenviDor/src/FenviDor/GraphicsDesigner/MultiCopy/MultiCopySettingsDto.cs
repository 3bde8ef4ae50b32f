/*
 * Defines the serialized form of the multi-copy settings, with a data contract named
 * MultiCopySettings that stores each property under its own name.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    [DataContract(Name = "MultiCopySettings")]
    public class MultiCopySettingsDto
    {
        public MultiCopySettingsDto()
        {
            XCopyInterval = 2;
            XCopyNum = 2;
            YCopyInterval = 2;
            YCopyNum = 2;
        }
        /// <summary>
        /// With EmitDefaultValue false, a value of 0 is left out of the file.
        /// DataContractSerializer skips constructors on read, so a member left out loads as 0, not
        /// 2.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "XCopyInterval")]
        public int XCopyInterval { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "XCopyNum")]
        public int XCopyNum { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "YCopyInterval")]
        public int YCopyInterval { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "YCopyNum")]
        public int YCopyNum { get; set; }
    }
}
