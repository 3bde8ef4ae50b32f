/*
 * Root data contract of the change list, holding one UpdateChangesContentDto per entry; a null
 * list is omitted when serialized.
 */
#region

using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace FenviDor.Update.AddIn.Update
{
    [DataContract(Name = "UpdateChangesRoot", Namespace = "http://schemas.torvoto.com/soft/updatechanges")]
    public class UpdateChangesRootDto
    {
        [DataMember(Name = "Changes", EmitDefaultValue = false)]
        public List<UpdateChangesContentDto> Changes { get; set; }
    }
}
