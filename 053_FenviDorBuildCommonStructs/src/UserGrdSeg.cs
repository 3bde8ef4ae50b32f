using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Reference list of UserGrdLog entries.
    /// </summary>
    [Serializable]
    public partial class UserGrdSeg : ReferenceList<UserGrdLog>
    {
    }
}
