using FenviDor.Build.Common.Serializer;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table listing parts of any struct type.
    /// </summary>
    [System.Serializable]
    public class TCmpOffsTab : ObjectOffsetTab<StructBase>
    {
    }
}
