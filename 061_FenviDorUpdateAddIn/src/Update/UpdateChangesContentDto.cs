/*
 * Data contract for one language's change text in an update change list; members left null are
 * omitted when serialized.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace FenviDor.Update.AddIn.Update
{
    [DataContract(Name = "UpdateChanges", Namespace = "http://schemas.torvoto.com/soft/updatechanges")]
    public class UpdateChangesContentDto
    {
        [DataMember(Name = "Language", EmitDefaultValue = false)]
        public String Language { get; set; }

        [DataMember(Name = "Changes", EmitDefaultValue = false)]
        public String Changes { get; set; }
    }
}
