/*
 * Serialized library component with a name, a category Guid and a group graphic; a null Name or
 * Graphics and an empty CategoryId are not written, and they read back as those same defaults.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Model;

namespace FenviDor.ComponentLibrary
{
    [DataContract(Name = "ComponentInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class ComponentInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "CategoryId", EmitDefaultValue = false)]
        public Guid CategoryId { get; set; }

        [DataMember(Name = "Graphics", EmitDefaultValue = false)]
        public GroupGraphicsInfoDto Graphics { get; set; }
    }
}
