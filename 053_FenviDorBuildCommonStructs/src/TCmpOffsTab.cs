
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table listing parts of any struct type.
    /// </summary>
    [System.Serializable]
    public partial class TCmpOffsTab : ObjectOffsetTab<StructBase>
    {
    }
}
